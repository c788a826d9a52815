using UnityEngine;

namespace Zaltarex.UI {

	/// <summary>Draws its object in its own sorting order (e.g. above a dimming overlay), through a canvas that
	/// overrides the sorting of the canvas above it.</summary>
	public class SortableUIElement : MonoBehaviour {

		[SerializeField] protected int sortingOrder = 1;

		protected virtual void Awake () {
			var canvas = GetComponent<Canvas>();
			if (canvas == null) {
				canvas = gameObject.AddComponent<Canvas>();
			}
			canvas.overrideSorting = true;
			canvas.sortingOrder = sortingOrder;
		}
	}
}
