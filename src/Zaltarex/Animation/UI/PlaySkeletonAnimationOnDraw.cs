/*
 * Each time the view is drawn, the base draw runs first and then the linked player switches to the
 * animation chosen in the inspector.
 */
using UnityEngine;
using Spine.Unity;
using Zaltarex.UI;

namespace Zaltarex.Animation.UI
{
	public class PlaySkeletonAnimationOnDraw : UIView
	{
		[SerializeField] private SkeletonAnimationPlayer animationPlayer;
		[SpineAnimation]
		[SerializeField] private string animationName;

		public override void Draw(object message)
		{
			base.Draw(message);
			animationPlayer.SetAnimation(animationName, false);
		}
	}
}
