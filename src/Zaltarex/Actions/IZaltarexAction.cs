/*
 * Single-method contract for an object that runs its action when ActivateAction is called.
 */
namespace Zaltarex.Actions {
	public interface IZaltarexAction {
		void ActivateAction ();
	}
}
