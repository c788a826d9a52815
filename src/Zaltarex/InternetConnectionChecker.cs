/*
 * Tracks internet connectivity in static state, polled by one coroutine that OnGameAwake starts on
 * the game controller. Each poll sends a web request when the platform reports reachability,
 * treats an error-free response as connected and passes any Date header to RealUtcTime. The poll
 * interval starts at the base value, grows by a factor while the result stays the same, is capped
 * at a per-state maximum and resets when the state flips. Reading IsConnected also drops to
 * disconnected at once when the platform reports no reachability.
 */
using System.Collections;
using System.Collections.Generic;
using Zaltarex.Config;
using Zaltarex.Utils;
using UnityEngine;

namespace Zaltarex {
	[CreateAssetMenu(menuName = "Setup/Internet Connection Checker")]
	public class InternetConnectionChecker : ScriptableSingleton<InternetConnectionChecker> {
		[SerializeField] float basePollConnectionInterval = 20f;
		[SerializeField] float maxConnectedPollInterval = 80f;
		[SerializeField] float maxDisconnectedPollInterval = 40f;
		[SerializeField] float connectedIntervalIncrement = 1.3f;
		[SerializeField] float disconnectedIntervalIncrement = 1.25f;
		/// <summary>
		/// Static so the properties work without an instance; Instance is used only once
		/// IsInitialized is true.
		/// </summary>
		static float currentInterval;
		static float lastCheckTime;
		static bool _isConnected;

		public static bool IsConnected {
			get {
				// A cached true is overridden at once when the platform reports no network, and
				// the change is timestamped and restarts the backoff.
				if (_isConnected && Application.internetReachability == NetworkReachability.NotReachable) {
					_isConnected = false;
					lastCheckTime = Time.realtimeSinceStartup;
					if (IsInitialized) {
						currentInterval = Instance.basePollConnectionInterval;
					}
				}
				return _isConnected;
			}
			set {
				// Only a real change resets the interval; setting the same value still refreshes
				// lastCheckTime.
				if (IsInitialized && _isConnected != value) {
					currentInterval = Instance.basePollConnectionInterval;
				}
				_isConnected = value;
				lastCheckTime = Time.realtimeSinceStartup;
			}
		}

		public static bool WasRecentlyConnected {
			get {
				// Counts as recent within 10 seconds of the last check or state change.
				return IsConnected && TimeSinceLastCheck < 10f;
			}
		}

		public static bool WasRecentlyDisconnected {
			get {
				return !IsConnected && TimeSinceLastCheck < 10f;
			}
		}

		public static float TimeSinceLastCheck {
			get {
				return Time.realtimeSinceStartup - lastCheckTime;
			}
		}

		public override void OnGameAwake() {
			base.OnGameAwake();
			// Seeds the state from platform reachability; the first poll then waits a full base
			// interval.
			IsConnected = Application.internetReachability != NetworkReachability.NotReachable;
			currentInterval = basePollConnectionInterval;
			GameController.Instance.StartCoroutine(CheckConnection());
		}

		static IEnumerator CheckConnection() {
			var wait1sec = new WaitForSeconds(1);
			// The wait object is rebuilt after each poll from the current interval.
			var wait = new WaitForSeconds(currentInterval);
			while (true) {
				yield return wait;

				bool isConnected;
				WWW www;
				if (Application.internetReachability == NetworkReachability.NotReachable) {
					isConnected = false;
					www = null;
				} else {
					www = new WWW("https://google.com");
					// Waits in 1-second steps only while no progress has been reported; once
					// progress is nonzero the loop exits even if the request has not finished.
					while (!www.isDone && Mathf.Approximately(www.progress, 0f)) {
						yield return wait1sec;
					}

					isConnected = string.IsNullOrEmpty(www.error);
					if (isConnected && www.responseHeaders != null && www.responseHeaders.ContainsKey("Date")) { // still not guaranteed that this response will have Date as some APN proxies remove the Date header
						RealUtcTime.OnGotTimeString(www.responseHeaders["Date"]);
					}
				}

				// The backoff grows only while the state stays the same. A change makes the setter
				// reset currentInterval, and the next wait uses that base interval.
				if (_isConnected == isConnected) {
					// With the default settings, connected waits go 20, 26, 33.8, 43.9, 57.1 and
					// 74.3 seconds, then stay at 80. Disconnected waits go 20, 25, 31.25 and 39.06
					// seconds, then stay at 40.
					if (isConnected) {
						currentInterval *= Instance.connectedIntervalIncrement;
						if (currentInterval > Instance.maxConnectedPollInterval) {
							currentInterval = Instance.maxConnectedPollInterval;
						}

					} else {
						currentInterval *= Instance.disconnectedIntervalIncrement;
						if (currentInterval > Instance.maxDisconnectedPollInterval) {
							currentInterval = Instance.maxDisconnectedPollInterval;
						}
					}
				}
				IsConnected = isConnected;
				wait = new WaitForSeconds(currentInterval);
				// The request is disposed after each poll; no request is made when the network is
				// unreachable.
				if (www != null) {
					www.Dispose();
				}
			}
		}
	}
}
