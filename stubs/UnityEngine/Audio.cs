// Stand-in for Unity's audio: clips and sources are holders that keep what they are told to play and make no sound.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>Clips handed to PlayOneShot, oldest first.</summary>
		public readonly List<AudioClip> OneShots = new List<AudioClip>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }

		public void Play() { isPlaying = true; isPaused = false; }
		public void Stop() { isPlaying = false; isPaused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
		public void UnPause() { if (isPaused) { isPlaying = true; isPaused = false; } }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { OneShots.Add(clip); }
	}
}
