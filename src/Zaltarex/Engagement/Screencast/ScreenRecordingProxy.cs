/*
 * Front for screen recording that gates Everyplay and ReplayKitManager calls behind
 * IsReadyAndEnabled. Every state property returns false, so IsReadyAndEnabled is false and the
 * start, stop, pause and resume methods return before reaching either recorder. PermissionsGranted
 * would apply the grant through SetScreenRecording before raising OnPermissionsGranted, but it is
 * private and not called within this class.
 */
using System;

namespace Zaltarex.Engagement.Screencast {
	public static class ScreenRecordingProxy {
		public static event Action<bool> OnPermissionsGranted = null;

		public static bool IsRecording {
			get {
				return false;
            }
        }

		public static bool IsReadyForRecording {
			get {
				return false;
            }
		}

		public static bool IsReadyAndEnabled {
			get { return IsRecordingEnabled && IsReadyForRecording; }
		}

		public static bool IsRecordingSupported {
			get {
					return false;
			}
		}

		public static bool IsRecordingEnabled {
				get {
						return false;
				}
		}

		public static void RequestPermissions() {}

		private static void PermissionsGranted(bool granted) {
				SetScreenRecording(granted);
				if (OnPermissionsGranted != null) {
						OnPermissionsGranted(granted);
				}
		}

        public static bool SetScreenRecording(bool setEnabled) {
				return false;
        }

        public static void ToggleScreenRecording() {
		}

		// Use when pausing a game (but AFTER pausing gameplay so that Time.time stops).
		public static void PauseRecording() {
				if (!IsReadyAndEnabled) { return; }
				EveryplayManager.PauseRecording();
		}

		// Use when resuming a game (but BEFORE resuming gameplay so that Time.time resumes.
		public static void ResumeRecording() {
				if (!IsReadyAndEnabled) { return; }
				EveryplayManager.ResumeRecording();
		}

		/// <summary>
		/// Everyplay is started first and ReplayKitManager second, and StopRecording keeps the same
		/// order.
		/// </summary>
		public static void StartRecording() {
				if (!IsReadyAndEnabled) { return; }
				EveryplayManager.StartRecording();
				ReplayKitManager.StartRecording();
			}

		public static void StopRecording() {
				if (!IsReadyAndEnabled) { return; }
				EveryplayManager.StopRecording();
				ReplayKitManager.StopRecording();
			}

		public static void PresentLastRecording() {
				// With count fixed at zero the check never returns early, so the method ends with
				// no effect.
				int count = 0;
				if (count > 1) {
					return;
				}
		}

	}
}
