namespace Zaltarex.UI {
	/// <summary>This interface is used whenever you need a custom logic implemented in order to
	/// control when the element in your hierarchy should be drawn or not.</summary>
	public interface IShouldDraw {

		/// <summary>
		/// Calls made without an argument pass null, so implementations must handle a null message.
		/// </summary>
		bool ShouldDraw (object message = null);

	}
}
