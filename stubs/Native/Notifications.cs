// Stand-in for the device's local-notifications plugin and AppsFlyer's deeplink callbacks: records what they are given; the host delivers deeplinks.
using System;
using System.Collections.Generic;

public static class NotificationsPlugin
{
	public class Scheduled
	{
		public int id;
		public string title;
		public string text;
		public string smallIcon;
		public long when;
		public string url;
		public long expirationAtMills;
	}

	/// <summary>The notifications the device would show, by id.</summary>
	public static readonly Dictionary<int, Scheduled> Notifications = new Dictionary<int, Scheduled>();
	public static readonly List<int> Cancelled = new List<int>();

	public static void ScheduleNotification(int id, string title, string text, string smallIcon, long when, string url, long expirationAtMills)
	{
		Notifications[id] = new Scheduled { id = id, title = title, text = text, smallIcon = smallIcon, when = when, url = url, expirationAtMills = expirationAtMills };
	}

	public static void CancelNotification(int id)
	{
		Notifications.Remove(id);
		Cancelled.Add(id);
	}
}

public static class AppsFlyerTrackerCallbacks
{
	public static string lastDeeplink { get; private set; }
	public static event Action<string> OnDeeplink;

	/// <summary>Host side: the app was opened through this deeplink.</summary>
	public static void Deliver(string deeplink)
	{
		lastDeeplink = deeplink;
		if (OnDeeplink != null) OnDeeplink(deeplink);
	}

	/// <summary>Host side: forgets the deeplink and the listeners.</summary>
	public static void Reset()
	{
		lastDeeplink = null;
		OnDeeplink = null;
	}
}
