/*
 * Marks a UI object as a named scroll target; `anchor` is its name.
 */
namespace Zaltarex.UI
{
	public class ScrollViewAnchor : ZaltarexUIBehaviour
	{
		public string anchor;
	}
}
