using UnityEngine;

namespace Zaltarex.Gameplay {

	/// <summary>Screen orientation settings.</summary>
	public static class Engine {

		/// <summary>Stops the screen from turning with the device.</summary>
		public static void LockOrientation() {
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
		}

		/// <summary>Lets the screen turn between the two landscape orientations only.</summary>
		public static void AllowAutorotateToLandscapeOrientations() {
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
		}

		/// <summary>Lets the screen turn between the two portrait orientations only.</summary>
		public static void AllowAutorotateToPortraitOrientations() {
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = true;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
		}
	}
}
