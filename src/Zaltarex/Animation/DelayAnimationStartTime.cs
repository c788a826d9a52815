/*
 * Each time the object is enabled, keeps its Animator off for delay seconds, then turns it on and
 * restarts it from the beginning.
 */
using Zaltarex.Utils;
using UnityEngine;

namespace Zaltarex.Animation
{
	[RequireComponent(typeof(Animator))]
	public class DelayAnimationStartTime : MonoBehaviour
	{
		public float delay;

		private Animator animatorComponent;

		#region Lifecycle

		protected void Awake() {
			animatorComponent = GetComponent<Animator>();
		}

		protected void OnEnable() {
			animatorComponent.enabled = false;
			CoroutineUtils.DelaySeconds(this, () => {
				animatorComponent.enabled = true;
				animatorComponent.PlayFromNormalizedTime(0);
			}, delay);
		}

		#endregion
	}
}
