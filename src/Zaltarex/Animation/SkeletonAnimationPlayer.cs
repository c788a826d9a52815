using Spine.Unity;
using UnityEngine;

namespace Zaltarex.Animation
{
	/// <summary>Plays animations and skins on a Spine skeleton animation, one animation per track.</summary>
	public class SkeletonAnimationPlayer : MonoBehaviour
	{
		public SkeletonAnimationWrapper skeletonAnimation;

		protected void Awake()
		{
			// With no animation set in the inspector, the one on this object is played.
			if (skeletonAnimation == null || skeletonAnimation.SkeletonAnimation == null)
			{
				skeletonAnimation = new SkeletonAnimationWrapper(GetComponent<SkeletonAnimation>());
			}
		}

		public void SetAnimation(string animationName, bool loop, int trackIndex = 0)
		{
			skeletonAnimation.AnimationState.SetAnimation(trackIndex, animationName, loop);
		}

		/// <summary>Changes the skin and shows its attachments at once.</summary>
		public void SetSkin(string skinName)
		{
			skeletonAnimation.Skeleton.SetSkin(skinName);
			skeletonAnimation.Skeleton.SetSlotsToSetupPose();
		}
	}
}
