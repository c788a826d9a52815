using UnityEngine;
using UnityEngine.Networking;

namespace Zaltarex.Animation
{
	public abstract class AnimationSequenceControllerBase : MonoBehaviour
	{
		public bool playOnStart;

		public abstract int AnimationsCount { get; }

		public abstract int CurrentAnimationIndex { get; }

		public bool playOnEnable = true;

		/// <summary>
		/// Plays the first animation each time the object is enabled.
		/// </summary>
		protected virtual void OnEnable() {
			if (playOnEnable) {
				Play(0);
			}
		}
	
		protected virtual void Start () {
			if (playOnStart) {
				Play(0);
			}
		}

		public void PlayNext() {
			// From -1, meaning a state outside the sequence, this plays index 0.
			int nextSequenceIndex = CurrentAnimationIndex + 1;
			Play(nextSequenceIndex);
		}

		public void Play(int sequenceIndex) {
			if (sequenceIndex < 0) {
				sequenceIndex = 0;
			} else if (sequenceIndex >= AnimationsCount) {
				// With an empty sequence this gives -1.
				sequenceIndex = AnimationsCount - 1;
			}
			// This check runs after clamping, so an index past the end replays the last animation
			// unless that one is current.
			if (sequenceIndex == CurrentAnimationIndex) {
				// nothing to do
				return;
			}
			
			_Play(sequenceIndex);
		}

		protected abstract void _Play(int sequenceIndex);
	}
}
