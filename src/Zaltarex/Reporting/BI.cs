using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zaltarex.Reporting {

	/// <summary>
	/// Analytics events, written to the log. Event data goes in dictionaries taken from a pool
	/// with GetDataObject; a sender may keep its dictionary and send it again.
	/// </summary>
	public static class BI {

		private static readonly Stack<Dictionary<string, object>> dataObjects = new Stack<Dictionary<string, object>>();

		public static Dictionary<string, object> GetDataObject() {
			return dataObjects.Count > 0 ? dataObjects.Pop() : new Dictionary<string, object>();
		}

		/// <summary>For data taken but not sent.</summary>
		public static void ReturnDataObject(Dictionary<string, object> data) {
			if (data == null) {
				return;
			}
			data.Clear();
			dataObjects.Push(data);
		}

		public static void Event(string eventName, Dictionary<string, object> data = null) {
			if (data == null || data.Count == 0) {
				Debug.Log("BI " + eventName);
			} else {
				Debug.Log("BI " + eventName + " " + string.Join(", ", data.Select(pair => pair.Key + "=" + pair.Value)));
			}
		}

		/// <summary>Sent as the event "ERROR" + name with the message under "error".</summary>
		public static void Error(string name, string message) {
			var data = GetDataObject();
			data["error"] = message;
			Event("ERROR" + name, data);
		}

		public static void Error(string name, Exception exception) {
			Error(name, exception.ToString());
		}

		/// <summary>The device model, e.g. "iPhone10,3".</summary>
		public static string GetDeviceName() {
			return SystemInfo.deviceModel;
		}
	}
}
