using System;
using UnityEngine;

namespace Zaltarex.Audio {

	/// <summary>A clip with the volume it is played at, set in the inspector.</summary>
	[Serializable]
	public class AdjustableAudioClip {
		public AudioClip clip;
		[Range(0, 1)]
		public float volume = 1f;
	}
}
