using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI
{
	/// <summary>
	/// Adds no members; it exists to force a GraphicRaycaster onto a sortable element so it can
	/// receive pointer input.
	/// </summary>
	[RequireComponent(typeof(GraphicRaycaster))]
	public class InteractableSortableUIElement : SortableUIElement
	{
	}
}
