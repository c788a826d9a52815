using UnityEngine;

namespace Zaltarex.Utils {

	public static class Utilities {

		/// <summary>False for a reference that was never set and for an object that has been destroyed.</summary>
		public static bool IsAlive (this Object obj) {
			return obj != null;
		}

		public static void Destroy (GameObject gameObject) {
			Object.Destroy(gameObject);
		}

		public static bool IsGameObjectAlive (GameObject gameObject) {
			return gameObject != null;
		}
	}
}
