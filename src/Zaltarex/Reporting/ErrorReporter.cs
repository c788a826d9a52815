using System;
using UnityEngine;

namespace Zaltarex.Reporting {

	/// <summary>
	/// Announces errors the player should see, e.g. on the loading screen, which then stays there.
	/// </summary>
	public static class ErrorReporter {

		public static event Action<string> OnError;

		public static void ReportError(string message) {
			Debug.LogError(message);
			if (OnError != null) {
				OnError(message);
			}
		}
	}
}
