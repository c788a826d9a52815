/*
 * Static bridge between NotificationsManager and the native NotificationsPlugin. It also turns
 * deeplinks received through AppsFlyer callbacks into the extras dictionary that
 * NotificationsManager parses. Notification deeplinks are DEEPLINK_PREFIX followed by the numeric
 * id, the same form AddNotification assigns when no url is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Reporting;

namespace Zaltarex.Engagement
{
	public static class NotificationsPluginAdapter
	{
		const string DEEPLINK_PREFIX = "zaltarex://hopeless/notif";
		
		public static event Action<IDictionary<string, object>> OnLocalNotificationReceived;
		
	    public static void Start()
	    {
		    CheckLaunchNotification();
	    }

		public static void OnApplicationPause(bool isPaused)
		{
		}


		public static void AddNotification(int id, long when, string title, string text, string url = "", long expirationAtMills = -1)
		{
			if (string.IsNullOrEmpty(url))
			{
				// Example: id 7 with no url gets the prefix followed by "7", which OnDeeplink
				// later parses back to 7.
				url = DEEPLINK_PREFIX + id;
			}

			NotificationsPlugin.ScheduleNotification(id, title, text, "ic_stat_notif", when, url, expirationAtMills);
		}

		public static void CancelNotification(int id)
		{
			NotificationsPlugin.CancelNotification(id);
		}

		public static void CheckLaunchNotification()
		{
			// Handle if notification was already caught
			var lastDeeplink = AppsFlyerTrackerCallbacks.lastDeeplink;
			// Replays a deeplink that arrived before this point, then subscribes so that later
			// deeplinks take the same path.
			if (!string.IsNullOrEmpty(lastDeeplink))
			{
				OnDeeplink(lastDeeplink);
			}
			
			// Aggregate new ones too
			AppsFlyerTrackerCallbacks.OnDeeplink += OnDeeplink;
		}

		public static void OnDeeplink(string deeplink)
		{
			if (!deeplink.StartsWith(DEEPLINK_PREFIX))
			{
				return;
			}

			// The remainder after the prefix must be an integer; any other suffix is ignored and
			// raises no event.
			var strId = deeplink.Substring(DEEPLINK_PREFIX.Length);
			int id;
			if (!int.TryParse(strId, out id))
			{
				return;
			}

			if (OnLocalNotificationReceived != null)
			{
				var jsonDict = new Dictionary<string, object>
				{
					{NotificationsManager.ID_PARAM, id},
					{NotificationsManager.DEEPLINK_PARAM, deeplink},
				};
				OnLocalNotificationReceived(jsonDict);
			}
		}

		public static void SetDebug(bool debug)
		{
			
		}

		public static void DebugScheduledNotifications()
		{
			
		}

		public static void ShowNativeNotificationsPermission()
		{
			
		}
	}
}
