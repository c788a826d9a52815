using UnityEngine;

namespace Zaltarex {

	/// <summary>Base for the studio's components: a cached Animator and lookups of sibling components.</summary>
	public class ZaltarexBehaviour : MonoBehaviour {

		private Animator animator;

		/// <summary>The Animator on this object, or null if it has none.</summary>
		public Animator Animator {
			get {
				if (animator == null) {
					animator = GetComponent<Animator>();
				}
				return animator;
			}
		}

		/// <summary>Fills a reference that is not set yet (e.g. left empty in the inspector) with this object's component of its type.</summary>
		public void InitReferenceToComponent<T>(ref T reference) where T : class {
			if (reference == null) {
				reference = GetComponent<T>();
			}
		}
	}
}
