/*
 * Shared base for Spine animation effects. Subclasses set LastPlayedSequence and then call Play,
 * which subscribes to the animation state's Complete event, optionally changes the skin, and
 * starts the sequence on the subclass's track. The completion handler unsubscribes and notifies
 * listeners. When the skeleton is missing, a BI error event is reported and listeners are notified
 * immediately.
 */
using System.Collections.Generic;
using Product.Skeletal.SkeletalExtensions;
using Spine;
using Spine.Unity;
using Zaltarex;
using Zaltarex.Animation;
using Zaltarex.Reporting;
using UnityEngine;

namespace Product.Effects
{
	public abstract class SkeletalAnimationEffectBase : NotifyingEffect
	{
		[SerializeField] protected SkeletonAnimationPlayer animationPlayer;

		public bool changeSkin;
		[SpineSkin(dataField = "animationPlayer")]
		public string skin;

		private SkeletonAnimationWrapper skeletonAnimation;

		protected abstract string LastPlayedSequence { get; }
		protected abstract bool PlayLooped { get; }
		protected abstract int TrackNumber { get; }
		
		protected void Awake()
		{
			if (animationPlayer == null)
			{
				// Falls back to the nearest player among the parents when none is assigned.
				animationPlayer = GetComponentInParent<SkeletonAnimationPlayer>();
			}
			
			if (animationPlayer != null)
			{
				skeletonAnimation = animationPlayer.skeletonAnimation;	
			}
		}
		
		protected void OnDestroy()
		{
			if (skeletonAnimation != null && skeletonAnimation.AnimationState != null)
			{
				skeletonAnimation.AnimationState.Complete -= OnAnimationComplete;
			}
		}

		public override void Play()
		{
			// When the skeleton or its state is missing, the error is reported and the effect ends
			// at once, so listeners still get a notification.
			if (skeletonAnimation == null || skeletonAnimation.AnimationState == null)
			{
				Dictionary<string, object> data = BI.GetDataObject();
				if (skeletonAnimation == null)
				{
					data["error"] = "Null skeleton animation";
				}
				else
				{
					data["error"] = "Null skeleton animation state";
				}
				data["item"] = name + " " + (animationPlayer != null ? animationPlayer.name : "null") + " " + LastPlayedSequence;
				BI.Event("ERRORSkeletalEffect", data);
				NotifyEffectOver();
				return;
			}
			
			// Removing the handler before adding it keeps repeated Play calls from registering it
			// twice.
			skeletonAnimation.AnimationState.Complete -= OnAnimationComplete;
			skeletonAnimation.AnimationState.Complete += OnAnimationComplete;

			if (changeSkin)
			{
				animationPlayer.SetSkin(skin);
			}
			// The skin is set before the animation starts.
			animationPlayer.SetAnimation(LastPlayedSequence, PlayLooped, TrackNumber);
		}
		
		protected virtual void OnAnimationComplete(TrackEntry entry)
		{
			// Unsubscribes so that later completions, such as those from other effects sharing the
			// skeleton, reach this effect only after Play runs again.
			skeletonAnimation.AnimationState.Complete -= OnAnimationComplete;
			NotifyEffectOver();
		}
	}
}
