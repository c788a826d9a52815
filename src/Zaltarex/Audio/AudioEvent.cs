using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.Audio {

	/// <summary>A sound asset: each play picks one of its clips at random.</summary>
	[CreateAssetMenu(menuName = "Zaltarex/Audio/Audio Event")]
	public class AudioEvent : ScriptableObject {

		[SerializeField] private AudioClip[] clips;
		[Range(0, 1)]
		[SerializeField] private float volume = 1f;

		public void Play () {
			AudioManager.PlayClip(clips.ChooseRandom(), volume);
		}
	}
}
