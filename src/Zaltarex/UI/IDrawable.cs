namespace Zaltarex.UI {
	/// <summary>Interface to be implemented by objects which need an extra call prior to being drawn.</summary>
	public interface IDrawable {
		bool ShouldDraw();
		bool OnDraw();
		void AfterDrawnChildren();
	}
}
