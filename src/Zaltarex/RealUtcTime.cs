using System;
using System.Globalization;
using UnityEngine;
using Zaltarex.Messages;

namespace Zaltarex {

	/// <summary>
	/// UTC time taken from a server's answer rather than from the device clock, which the player
	/// can change. Times are Unix seconds.
	/// </summary>
	public static class RealUtcTime {

		private static double serverTime;
		private static float realtimeAtServerTime;

		public static bool GotRealTime { get; private set; }

		/// <summary>
		/// The server time last received plus the real time passed since; the device's UTC clock
		/// until a server time has arrived.
		/// </summary>
		public static double RealTime {
			get {
				if (!GotRealTime) {
					return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
				}
				return serverTime + (Time.realtimeSinceStartup - realtimeAtServerTime);
			}
		}

		/// <summary>
		/// Takes the value of an HTTP Date header (e.g. "Tue, 15 Nov 1994 08:12:31 GMT"). A good one
		/// sets the time and dispatches GotUTCTimeMessage; anything else is ignored.
		/// </summary>
		public static void OnGotTimeString(string dateHeader) {
			DateTimeOffset date;
			if (!DateTimeOffset.TryParseExact(dateHeader, "r", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out date)) {
				return;
			}
			serverTime = date.ToUnixTimeSeconds();
			realtimeAtServerTime = Time.realtimeSinceStartup;
			GotRealTime = true;
			GlobalMessagesHub.Instance.Dispatch(GotUTCTimeMessage.instance);
		}
	}
}
