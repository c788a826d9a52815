using UnityEngine;
using System;

namespace Zaltarex.Engagement.Screencast {
	/// <summary>
	/// Platform bridge: every control call does nothing and every state query returns a fixed
	/// value, so the events below fire only if something else invokes the callback methods by
	/// name.
	/// </summary>
	public class ReplayKitBridge : MonoSingleton<ReplayKitBridge> {
        public static event Action OnStartBroadcastingEvent;
        public static event Action OnStartBroadcastingFailedEvent;
        public static event Action OnStopBroadcastingEvent;
        public static event Action OnStopBroadcastingFailedEvent;
        public static event Action OnFinishedBroadcastingWithErrorEvent;

         /// <summary>
         /// Carries the parsed result of the string passed to OnPermissionsGranted.
         /// </summary>
         public static event Action<bool> OnPermissionsGrantedEvent;

         public static event Action OnStartRecordingEvent;
        public static event Action OnStartRecordingFailedEvent;
        public static event Action OnStopRecordingEvent;
        public static event Action OnStopRecordingWithErrorEvent;
        
        public static void BeginBroadcast() { }

        public static void PauseBroadcast() { }

        public static void ResumeBroadcast() { }

        public static void StopBroadcast() { }

        public static bool IsBroadcasting { get { return false; } }

        public static bool IsBroadcastingSupported { get { return false; } }

        public static void RequestPermissions() { }

        public static void StartRecording() { }

        public static void CancelRecording() { }

        public static void StopRecording() { }

        public static bool PresentPreviewView() { return false; }

        public static void DismissPreviewView() { }

        /// <summary>
        /// Reports true even though recording itself does nothing and IsRecording is always false.
        /// </summary>
        public static bool IsScreenRecorderAvailable { get { return true; } }

        public static bool IsRecording { get { return false; } }

        public static bool IsCameraEnabled {
			get { return false; }
			set { }
		}

		public static bool IsMicrophoneEnabled {
			get { return false; }
			set { }
		}


		/// <summary>
		/// Callback methods are private and called from nowhere in the game's code; they take string
		/// arguments so they can be invoked by name with a message payload.
		/// </summary>
		void OnStartBroadcasting() {
			if (OnStartBroadcastingEvent != null) {
				OnStartBroadcastingEvent();
			}
		}

		/// <summary>
		/// The error text is dropped; listeners only learn that starting failed.
		/// </summary>
		void OnStartBroadcastingFailedWithError(string error) {
			if (OnStartBroadcastingFailedEvent != null) {
				OnStartBroadcastingFailedEvent();
			}
		}

        /// <summary>
        /// Raises both the stop event and the error event, so a listener on both sees two
        /// notifications for one failed broadcast.
        /// </summary>
        void OnFinishedBroadcastingWithError(string error) {
			if (OnStopBroadcastingEvent != null) {
				OnStopBroadcastingEvent();
			}

			if (OnFinishedBroadcastingWithErrorEvent != null) {
				OnFinishedBroadcastingWithErrorEvent();
			}
		}

		void OnStopBroadcasting() {
			if (OnStopBroadcastingEvent != null) {
				OnStopBroadcastingEvent();
			}
		}

		void OnStopBroadcastingFailedWithError(string error) {
			if (OnStopBroadcastingFailedEvent != null) {
				OnStopBroadcastingFailedEvent();
			}
		}

		/// <summary>
		/// bool.Parse accepts only "true" or "false" ignoring case and surrounding whitespace;
		/// anything else, including null, throws before listeners run.
		/// </summary>
		void OnPermissionsGranted(string granted) {
			if (OnPermissionsGrantedEvent != null) {
				OnPermissionsGrantedEvent(bool.Parse(granted));
			}
		}

		void OnStartRecording() {
			if (OnStartRecordingEvent != null) {
				OnStartRecordingEvent();
			}
		}

        void OnStartRecordingFailedWithError(string error) {
			if (OnStartRecordingFailedEvent != null) {
				OnStartRecordingFailedEvent();
			}
		}

        /// <summary>
        /// Cancelling is reported through the same event as a normal stop, so listeners cannot tell
        /// them apart.
        /// </summary>
        void OnCancelRecording() {
			if (OnStopRecordingEvent != null) {
					OnStopRecordingEvent();
			}
		}

		void OnStopRecording() {
			if (OnStopRecordingEvent != null) {
				OnStopRecordingEvent();
			}
		}

		void OnStopRecordingWithError(string error) {
			if (OnStopRecordingWithErrorEvent != null) {
				OnStopRecordingWithErrorEvent();
			}
		}

		void OnFinishPreview(string activityType) { }
	}
}
