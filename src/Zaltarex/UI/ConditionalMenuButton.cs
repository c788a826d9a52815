namespace Zaltarex.UI {

	/// <summary>A menu button that is drawn only while its condition holds.</summary>
	public abstract class ConditionalMenuButton : MenuButton {

		protected abstract bool Condition ();

		public override bool ShouldDraw () {
			return base.ShouldDraw() && Condition();
		}
	}
}
