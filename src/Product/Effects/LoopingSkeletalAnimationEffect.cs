/*
 * Plays a randomly chosen Spine sequence on a loop and reports completion only after it has looped
 * timesToLoop times. The Spine Complete event fires once per loop, so each call is checked against
 * the loop count computed from track time.
 */
using Spine.Unity;
using Product.Skeletal.SkeletalExtensions;
using Spine;
using Zaltarex;
using Zaltarex.Utils;
using UnityEngine;

namespace Product.Effects
{
	public class LoopingSkeletalAnimationEffect : SkeletalAnimationEffectBase
	{
		[System.Serializable]
		public struct LoopingSequence
		{
			[SpineAnimation(dataField = "animationPlayer")]
			public string sequence;
			[Tooltip("0 = loop forever")]
			public int timesToLoop;
		}
		[SerializeField] private LoopingSequence[] sequences;
		[SerializeField] private int trackNumber;

		private LoopingSequence lastPlayedSequence;

		protected override string LastPlayedSequence => lastPlayedSequence.sequence;
		protected override bool PlayLooped => true;
		protected override int TrackNumber => trackNumber;

		public override void Play()
		{
			lastPlayedSequence = sequences.ChooseRandom();

			base.Play();			
		}

		protected override void OnAnimationComplete(TrackEntry entry)
		{
			// Completions of other animations are ignored, as are sequences with timesToLoop 0, so
			// an endless sequence never notifies.
			if (entry.Animation.Name != lastPlayedSequence.sequence || lastPlayedSequence.timesToLoop == 0)
				return;

			// Loops done come from track time: Duration 0.5 and TrackTime 1.6 give floor(3.2)=3,
			// so timesToLoop 3 notifies while 4 keeps waiting.
			int loopAmount = Mathf.FloorToInt(entry.TrackTime / entry.Animation.Duration);
			if (loopAmount < lastPlayedSequence.timesToLoop)
				return;

			base.OnAnimationComplete(entry);
		}
	}
}
