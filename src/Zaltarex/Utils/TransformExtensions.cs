using UnityEngine;

namespace Zaltarex.Utils {

	public static class TransformExtensions {

		/// <summary>A copy of the prefab placed under the parent, keeping the prefab's local placement.</summary>
		public static Transform InstantiatePrefab (this Transform prefab, Transform parent) {
			return Object.Instantiate(prefab, parent);
		}
	}
}
