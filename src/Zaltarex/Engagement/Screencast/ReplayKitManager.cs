/*
 * Relays ReplayKitBridge callbacks to its own static events and manages a recording indicator
 * along the way. Awake subscribes static handlers to the bridge and OnDestroy removes them, so the
 * relay works only while an instance is alive. A broadcast start records the start time, shows the
 * indicator with a reset timer and turns screen recording off through ScreenRecordingProxy. A stop
 * hides the indicator. The public control methods have empty bodies and every state query returns
 * false, so the events fire only when the bridge callbacks are invoked.
 */
using Zaltarex.UI;
using UnityEngine;
using System;

namespace Zaltarex.Engagement.Screencast
{
    // Optional wrapper around the ReplayKitBridge which handles some UI stuff associated with ReplayKit.
    public class ReplayKitManager : MonoBehaviour
	{
		/// <summary>
		/// Replaced on each broadcast start by the instance UIManager returns, and null until the
		/// first start, which is why the stop handler and RecordingTimer check it.
		/// </summary>
		private static GameObject recordingIndicator = null;
		private static bool isBroadcastingPaused = false;

		private static CountUpText _recordingTimer = null;
		/// <summary>
		/// Searches the indicator's children for a CountUpText once and caches it, returning null
		/// while no indicator exists.
		/// </summary>
		private static CountUpText RecordingTimer {
			get {
				if (_recordingTimer == null && recordingIndicator != null) {
					_recordingTimer = recordingIndicator.GetComponentInChildren<CountUpText>();
				}
				return _recordingTimer;
			}
		}


		/// <summary>
		/// Holds Time.unscaledTime at the last broadcast or recording start, so a changed timescale
		/// does not skew the elapsed time RecordingTimer counts from it.
		/// </summary>
		public static float RecordingStartTime { get; private set; }


		public static event Action<bool> OnPermissionsGranted = null;
		public static event Action OnStartBroadcastingEvent = null;
		public static event Action OnStopBroadcastingEvent = null;
		public static event Action OnStartRecordingEvent = null;
		public static event Action OnStopRecordingEvent = null;


		protected void Awake() {
			ReplayKitBridge.OnStartBroadcastingEvent += OnStartBroadcasting;
			ReplayKitBridge.OnStopBroadcastingEvent += OnStopBroadcasting;
			// A finished-with-error callback in the bridge raises both its stop and finished
			// events, so OnStopBroadcasting runs twice for it and OnStopBroadcastingEvent
			// listeners hear it twice.
			ReplayKitBridge.OnFinishedBroadcastingWithErrorEvent += OnStopBroadcasting;
			ReplayKitBridge.OnPermissionsGrantedEvent += PermissionsGranted;
			ReplayKitBridge.OnStartRecordingEvent += OnStartRecording;
			ReplayKitBridge.OnStopRecordingEvent += OnStopRecording;
		}

		protected void OnDestroy() {
			ReplayKitBridge.OnStartBroadcastingEvent -= OnStartBroadcasting;
			ReplayKitBridge.OnStopBroadcastingEvent -= OnStopBroadcasting;
			ReplayKitBridge.OnFinishedBroadcastingWithErrorEvent -= OnStopBroadcasting;
			ReplayKitBridge.OnPermissionsGrantedEvent -= PermissionsGranted;
			ReplayKitBridge.OnStartRecordingEvent -= OnStartRecording;
			ReplayKitBridge.OnStopRecordingEvent -= OnStopRecording;
		}

        public static void BeginBroadcast() {
		}

		public static void StopBroadcast() {
		}

		public static void PauseBroadcast() {
			
		}

		public static void ResumeBroadcast() {
		}

		/// <summary>
		/// Only the return from pause acts, by calling ResumeBroadcast, while going into pause does
		/// nothing here.
		/// </summary>
		protected void OnApplicationPause(bool pausing) {
			if (pausing) {
			} else {
				ResumeBroadcast();
			}
		}

		private static void OnStartBroadcasting() {
			// This runs before the indicator is fetched, so on the first broadcast no timer is
			// found yet and only the flag is cleared.
			IsBroadcastingPaused = false;

			RecordingStartTime = Time.unscaledTime;
			recordingIndicator = UIManager.instance.GetPrefab("Gui", "RecordingIndicator", true);
			// Requires the indicator prefab to hold a CountUpText child, since RecordingTimer
			// returns null otherwise.
			RecordingTimer.ResetCounter();
			ZaltarexMenu.DrawUI(recordingIndicator);


			ScreenRecordingProxy.SetScreenRecording(false);

			if (OnStartBroadcastingEvent != null) {
				OnStartBroadcastingEvent();
			}
		}

		private static void OnStopBroadcasting() {
			if (recordingIndicator != null) recordingIndicator.SetActive(false);
			IsBroadcastingPaused = false;

			if (OnStopBroadcastingEvent != null) {
				OnStopBroadcastingEvent();
			}
		}

        public static void RequestPermissions() {
		}

		public static void StartRecording() {
		}

		public static void StopRecording() {
		}

		public static void PresentPreviewView() {
		}

		private static void PermissionsGranted(bool granted) {
			if (OnPermissionsGranted != null) {
				OnPermissionsGranted(granted);
			}
		}

		private static void OnStartRecording() {
			RecordingStartTime = Time.unscaledTime;
			if (OnStartRecordingEvent != null) {
				OnStartRecordingEvent();
			}
		}

		private static void OnStopRecording() {
			if (OnStopRecordingEvent != null) {
				OnStopRecordingEvent();
			}
		}

		public static bool IsRecording { get { return false; } }

        public static bool IsRecordingSupported { get { return false; } }

        public static bool IsBroadcastingSupported { get { return false; } }

        public static bool IsBroadcasting { get { return false; } }

        public static bool IsCameraEnabled {
			get { return false; }
			set { }
		}

		public static bool IsMicrophoneEnabled {
			get { return false; }
			set { }
		}

		public static bool IsBroadcastingPaused {
				get { return isBroadcastingPaused; }
				private set {
						isBroadcastingPaused = value;
						// Pause timer if UI is active
						if (RecordingTimer != null) {
								RecordingTimer.PauseTimer(isBroadcastingPaused);
						}
				}
		}

	}
}
