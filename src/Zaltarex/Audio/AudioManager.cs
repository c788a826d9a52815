using UnityEngine;

namespace Zaltarex.Audio {

	/// <summary>Plays the game's sounds and music through its two sources. A scene without one plays nothing.</summary>
	public class AudioManager : MonoSingleton<AudioManager> {

		[SerializeField] private AudioSource soundSource;
		[SerializeField] private AudioSource musicSource;
		[SerializeField] private AudioClip clickSound;

		public static void PlayClip (AudioClip clip, float volume = 1f) {
			if (Instance == null || clip == null)
				return;
			Instance.soundSource.PlayOneShot(clip, volume);
		}

		public static void PlayClip (AdjustableAudioClip clip) {
			PlayClip(clip.clip, clip.volume);
		}

		/// <summary>The default sound of a button click.</summary>
		public static void PlayClick () {
			if (Instance == null)
				return;
			PlayClip(Instance.clickSound);
		}

		public static void PauseMusic () {
			if (Instance == null)
				return;
			Instance.musicSource.Pause();
		}

		public static void UnpauseMusic () {
			if (Instance == null)
				return;
			Instance.musicSource.UnPause();
		}
	}
}
