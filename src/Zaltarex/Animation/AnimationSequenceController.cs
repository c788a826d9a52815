/*
 * Plays named Animator states as a sequence, using hashes computed once in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex.Animation
{
	public class AnimationSequenceController : AnimationSequenceControllerBase {

		[Header("Parameters")]
		public Animator animatorComponent;

		public string[] animationsSequence;

		private int[] animationsSequenceHashes;

		public override int AnimationsCount {
			get { return animationsSequence.Length; }
		}

		public override int CurrentAnimationIndex {
			get {
				AnimatorStateInfo stateInfo = animatorComponent.GetCurrentAnimatorStateInfo(0);
				// Returns -1 when the current layer-0 state is not in the sequence, so PlayNext
				// starts at index 0.
				return Array.IndexOf(animationsSequenceHashes, stateInfo.shortNameHash);
			}
		}

		protected void Awake () {
			// Must be filled before any Play; the base OnEnable can play index 0 right after
			// Awake.
			animationsSequenceHashes = new int[animationsSequence.Length];
			for (int i = 0; i < animationsSequence.Length; i++) {
				animationsSequenceHashes[i] = Animator.StringToHash(animationsSequence[i]);
			}
		}

		protected override void _Play(int sequenceIndex) {
			// The base Play has already clamped the index.
			animatorComponent.Play(animationsSequenceHashes[sequenceIndex]);
		}
	}
}
