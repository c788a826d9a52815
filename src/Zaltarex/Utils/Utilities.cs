using UnityEngine;

namespace Zaltarex.Utils
{
	/// <summary>
	/// Checks for objects that may have been destroyed while something still held them, e.g. a
	/// component whose event handler runs after its scene was unloaded.
	/// </summary>
	public static class Utilities
	{
		/// <summary>False for null and for a destroyed object (Unity's fake null), and for a
		/// component whose GameObject is gone.</summary>
		public static bool IsAlive(Object obj)
		{
			if (obj == null)
			{
				return false;
			}
			var component = obj as Component;
			return component == null || component.gameObject != null;
		}

		public static bool IsGameObjectAlive(GameObject gameObject)
		{
			return IsAlive(gameObject);
		}

		public static void Destroy(GameObject gameObject)
		{
			if (IsAlive(gameObject))
			{
				Object.Destroy(gameObject);
			}
		}
	}
}
