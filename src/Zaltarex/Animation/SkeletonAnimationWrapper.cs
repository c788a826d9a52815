using System;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Zaltarex.Animation
{
	/// <summary>The Spine skeleton animation a player drives, with the state and skeleton it holds.</summary>
	[Serializable]
	public class SkeletonAnimationWrapper
	{
		[SerializeField] private SkeletonAnimation skeletonAnimation;

		public SkeletonAnimationWrapper(SkeletonAnimation skeletonAnimation)
		{
			this.skeletonAnimation = skeletonAnimation;
		}

		public SkeletonAnimation SkeletonAnimation
		{
			get { return skeletonAnimation; }
		}

		public Spine.AnimationState AnimationState
		{
			get { return skeletonAnimation.AnimationState; }
		}

		public Skeleton Skeleton
		{
			get { return skeletonAnimation.Skeleton; }
		}

		/// <summary>
		/// Poses the skeleton for the current animations at once, so an object just taken from a
		/// pool does not show its previous pose on its first frame.
		/// </summary>
		public void RenderFirstFrame()
		{
			AnimationState.Apply(Skeleton);
		}
	}
}
