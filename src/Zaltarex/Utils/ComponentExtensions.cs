using UnityEngine;

namespace Zaltarex.Utils {

	public static class ComponentExtensions {

		/// <summary>Fills a reference left empty with the first component of its type on the object or below it.</summary>
		public static void InitReferenceToComponentInChildren<T> (this Component component, ref T reference) where T : class {
			if (reference == null) {
				reference = component.GetComponentInChildren<T>();
			}
		}
	}
}
