/*
 * Exposes the current screen resolution as a static property.
 */
using UnityEngine;

namespace Zaltarex.UI {

	public static class UIUtils {

		public static Resolution ScreenResolution {
			get { return Screen.currentResolution; }
		}
	}
}
