/*
 * Sets an integer sorting order and reports the current base order.
 */
using UnityEngine;

namespace Zaltarex.Gameplay {
    public interface ISortingOrderSetter {
		int CurrentBaseOrder { get; }
		void SetOrder (int sortingOrder);
	}
}
