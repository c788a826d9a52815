/*
 * Plays one non-looping Spine sequence, chosen at random or in list order, and reports completion
 * when that sequence finishes.
 */
using Spine.Unity;
using Product.Skeletal.SkeletalExtensions;
using Spine;
using Zaltarex.Utils;
using UnityEngine;

namespace Product.Effects
{
	public class SkeletalAnimationEffect : SkeletalAnimationEffectBase
	{
		[SpineAnimation(dataField = "animationPlayer"), SerializeField]
		private string[] sequenceNames;
		[SerializeField]
		private int trackNumber;
		
		[SerializeField]
		private bool playRandom = true;
		private int nextSequenceIndex;

		private string lastPlayedSequence;
		
		protected override string LastPlayedSequence => lastPlayedSequence;
		protected override bool PlayLooped => false;
		protected override int TrackNumber => trackNumber;

		public override void Play()
		{
			if (playRandom)
			{
				lastPlayedSequence = sequenceNames.ChooseRandom();
			}
			else
			{
				lastPlayedSequence = sequenceNames[nextSequenceIndex];
				// Cycles through the list in order: with three names, the indices go 0, 1, 2, 0
				// and so on.
				nextSequenceIndex = (nextSequenceIndex + 1) % sequenceNames.Length;
			}
			
			base.Play();			
		}
		
		protected override void OnAnimationComplete(TrackEntry entry)
		{
			// Complete events from other animations on the same state are ignored.
			if (entry.Animation.Name != lastPlayedSequence)
				return;
			
			base.OnAnimationComplete(entry);
		}
	}
}
