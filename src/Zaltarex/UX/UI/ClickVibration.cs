using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UX.UI {

	/// <summary>Plays the default click vibration when the button on its object is clicked.</summary>
	[RequireComponent(typeof(Button))]
	public class ClickVibration : MonoBehaviour {

		protected void Awake () {
			GetComponent<Button>().onClick.AddListener(VibrationManager.PlayClick);
		}
	}
}
