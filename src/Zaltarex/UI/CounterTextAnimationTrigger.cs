using UnityEngine;

// A trigger for the animation of the text that represents the counter value
namespace Zaltarex.UI
{
	public class CounterTextAnimationTrigger : ZaltarexUIBehaviour
	{
		// the target for whitch the counter waits when has been reached
		[Zaltarex.Utils.ImplementsInterface(typeof(IEndableProcess))]
		[SerializeField]
		private Object tagetProcess = default;
		// the animator that controls the counter animation
		[SerializeField]
		private Animator counterAnimator = null;
		// the name of the animator trigger
		[SerializeField]
		private string animatorTriggerName = default;

		private int animationTriggerHash = default;

		private IEndableProcess cachedTarget = null;


		#region life cicle

		protected void Awake()
		{
			// Null when the assigned object lacks IEndableProcess or is unset; then nothing
			// subscribes and the animation never triggers.
			cachedTarget = tagetProcess as IEndableProcess;

			if(cachedTarget != null)
			{
				cachedTarget.OnReachedTarget += SetAnimatorTrigger;
			}

			animationTriggerHash = Animator.StringToHash(animatorTriggerName);
		}

		private void SetAnimatorTrigger()
		{
			counterAnimator.SetTrigger(animationTriggerHash);
		}

		protected void OnDestroy()
		{
			if(cachedTarget != null)
			{
				// Unsubscribe so a process that outlives this component stops calling the handler
				// on a destroyed object.
				cachedTarget.OnReachedTarget -= SetAnimatorTrigger;
			}
		}
		#endregion
	}
}
