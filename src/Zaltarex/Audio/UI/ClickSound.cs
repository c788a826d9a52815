using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.Audio.UI {

	/// <summary>Plays the default click sound when the button on its object is clicked.</summary>
	[RequireComponent(typeof(Button))]
	public class ClickSound : MonoBehaviour {

		protected void Awake () {
			GetComponent<Button>().onClick.AddListener(AudioManager.PlayClick);
		}
	}
}
