/*
 * Keeps a queue of local notifications keyed by id, shifts their times into the configured allowed
 * hours, and passes them to the native plugin. Callers queue entries with
 * ScheduleNotificationInSeconds or ScheduleNotificationAt. The queue is sent to the device when
 * the app pauses or quits, and those alerts are cancelled on the device on resume while their
 * entries stay queued. Entries in the remote config list "notifs" become RemoteNotification
 * objects, which schedule themselves through the singleton and are cancelled and rebuilt by
 * Reconfigure. Opened notifications come in from the plugin adapter as a dictionary, are parsed
 * into IncomingNotification, passed to listeners and reported to analytics.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Fabric.Answers;
using UnityEngine;
using Zaltarex.Collections;
using Zaltarex.Config;
using Zaltarex.Reporting;
using Zaltarex.Social;
using Zaltarex.Utils;
using Random = System.Random;

namespace Zaltarex.Engagement
{
    [CreateAssetMenu(menuName = "Setup/Notifications Manager")]
    public class NotificationsManager : ScriptableSingleton<NotificationsManager>, IConfigurable
    {
        /// <summary>
        /// Each bound must have the form "hours:minutes"; FindValidTime parses both parts with
        /// int.Parse, which throws on any other format.
        /// </summary>
        [Serializable]
        public class Range
        {
            public string from;
            public string to;
        }

        /// <summary>
        /// The adapter uses ID_PARAM and DEEPLINK_PARAM when it builds the dictionary that
        /// IncomingNotification reads.
        /// </summary>
        public const string ID_PARAM = "NotifID";
        public const string TITLE_PARAM = "NotifTitle";
        public const string TEXT_PARAM = "NotifText";
        public const string DEEPLINK_PARAM = "Data";
        public const string ACTION_PARAM = "Action";

        /// <summary>
        /// Local clock ranges, inclusive at both ends to the minute; an empty list leaves every
        /// requested time unchanged.
        /// </summary>
        [Tooltip("Hour ranges are ranges that notifications are allowed")]
        [SerializeField]
        List<Range> hourRanges;

        /// <summary>
        /// Pending queue keyed by notification id; scheduling an id again overwrites its entry. It
        /// survives pause and resume and is emptied only in OnGameAwake or entry by entry through
        /// CancelNotification.
        /// </summary>
        protected readonly Dictionary<int, Notification> notifications = new Dictionary<int, Notification>();
        /// <summary>
        /// Notifications built from remote config, kept so that Reconfigure can cancel them before
        /// rebuilding.
        /// </summary>
        readonly List<RemoteNotification> remoteNotifications = new List<RemoteNotification>();

        public static event Action<IncomingNotification> OnLocalNotificationReceivedEvent;
        public static event Action OnBeforeActualScheduleNotifications;

        public class IncomingNotification
        {
            /// <summary>
            /// Stays -1 when the extras have no ID_PARAM key; OnLocalNotificationReceived only
            /// reports ids above zero.
            /// </summary>
            public int id = -1;
            public string deeplink;
            public string action;
            public string title;
            public string text;

            public IncomingNotification(IDictionary<string, object> extras)
            {
                deeplink = extras.GetString(DEEPLINK_PARAM);
                if (!string.IsNullOrEmpty(deeplink))
                {
                    // The action is read only when a deeplink is present, so it stays null
                    // otherwise.
                    action = extras.GetString(ACTION_PARAM);
                }

                if (extras.ContainsKey(ID_PARAM))
                {
                    id = extras.GetIntFromJson(ID_PARAM);
                }

                title = extras.GetString(TITLE_PARAM);
                text = extras.GetString(TEXT_PARAM);
            }
        }

        public override void OnGameAwake()
        {
            base.OnGameAwake();

            // Make sure no leftovers
            notifications.Clear();
            remoteNotifications.Clear();
            
            RemoteConfigManager.Register(this);
        }

        public override void OnGameLateAwake()
        {
            base.OnGameLateAwake();
            
            // Subscribes before Start, because Start can replay a cached deeplink synchronously
            // and raise this event straight away.
            NotificationsPluginAdapter.OnLocalNotificationReceived += OnLocalNotificationReceived;
            NotificationsPluginAdapter.Start();
        }

        private static void OnLocalNotificationReceived(IDictionary<string, object> json)
        {
            // On success the data object goes to BI.Event. If anything throws, it is handed back
            // with ReturnDataObject instead and the error is reported under the same event name.
            var eventData = BI.GetDataObject();
            try
            {
                IncomingNotification data = new IncomingNotification(json);

                if (OnLocalNotificationReceivedEvent != null)
                {
                    OnLocalNotificationReceivedEvent(data);
                }
                
                if (!string.IsNullOrEmpty(data.deeplink))
                {
                    // The deeplink and action are clamped to 255 characters. The title and text
                    // are clamped to 50 and stored under the "id" and "item" keys.
                    eventData["data"] = data.deeplink.Clamp(255);
                    if (!string.IsNullOrEmpty(data.action))
                    {
                        eventData["action"] = data.action.Clamp(255);
                    }
                }
            
                if (data.id > 0)
                {
                    eventData["index"] = data.id;
                }

                if (!string.IsNullOrEmpty(data.title))
                {
                    eventData["id"] = data.title.Clamp(50);
                }

                if (!string.IsNullOrEmpty(data.text))
                {
                    eventData["item"] = data.text.Clamp(50);
                }
                BI.Event("NotificationOpen", eventData);

                // Answers and Facebook receive only the numeric id, which is -1 when none was
                // supplied.
                Answers.LogCustom("Notification", new Dictionary<string, object>
                {
                    {"ID", data.id}
                });
                
                FacebookController.LogEvent("Notification", null, new Dictionary<string, object>
                {
                    {"ID", data.id}
                });
            }
            catch (Exception e)
            {
                BI.ReturnDataObject(eventData);
                BI.Error("NotificationOpen", e);
            }
        }

        public void Init(Dictionary<string, object> config)
        {
            // A missing config or "notifs" key returns early and leaves the current remote
            // notifications in place.
            if (config == null || !config.ContainsKey("notifs"))
            {
                return;
            }
            
            var list = config.GetList("notifs");
            foreach (var item in list)
            {
                // A non-dictionary item casts to null, which InitFromConfig rejects, so the item
                // is skipped.
                var itemDictionary = item as Dictionary<string, object>;
                var notification = new RemoteNotification();
                if (notification.InitFromConfig(itemDictionary))
                {
                    remoteNotifications.Add(notification);
                    // Schedule only queues the entry, because scheduleItNow keeps its default of
                    // false; nothing reaches the device until the next pause or quit.
                    notification.Schedule();
                }
            }
        }

        public override void OnApplicationPause(bool isPaused)
        {
            base.OnApplicationPause(isPaused);
            
            // The plugin adapter is told about the pause state before the queue is sent or
            // cancelled.
            NotificationsPluginAdapter.OnApplicationPause(isPaused);

            if (isPaused)
            {
                // Schedule all notifications that were requested
                if (OnBeforeActualScheduleNotifications != null)
                {
                    // Listeners get a last chance to queue notifications before the queue is sent.
                    OnBeforeActualScheduleNotifications.Invoke();
                }
                ActualScheduleNotifications();
            }
            else
            {
                foreach (var p in notifications)
                {
                    // Cancels on the device only; the entry stays in the queue, and the next pause
                    // resends it with a delay measured from that moment.
                    NotificationsPluginAdapter.CancelNotification(p.Value.id);
                }
            }
        }

        public override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
            
            // In case app quits without app pausing, still set these notifications
            ActualScheduleNotifications();
        }

        void ActualScheduleNotifications()
        {
            // The queue is kept, so a resume can cancel these and the next pause sends them again;
            // sending an id twice replaces it on the device.
            foreach (var p in notifications)
            {
                ActualScheduleNotification(p.Value); 
            }
        }

        public void Reconfigure(Dictionary<string, object> config)
        {
            foreach (var notification in remoteNotifications)
            {
                notification.Cancel();
            }
            remoteNotifications.Clear();
            
            Init(config);
        }

        public void ScheduleNotificationAt(int id, double desiredTimeUtc, string title, string text, string url = "", 
            bool ignoreAllowedRanges= false, bool scheduleItNow = false)
        {
            // Prefers synced server time when available, otherwise uses device time, both as Unix
            // seconds. The cast truncates, so a target of now + 3600.7 becomes 3600, and a past
            // target becomes negative.
            double now = RealUtcTime.GotRealTime ? RealUtcTime.RealTime : TimeUtils.NowUnixTimestamp();
            var timeInSeconds = (int) (desiredTimeUtc - now);
            ScheduleNotificationInSeconds(id, timeInSeconds, title, text, url, ignoreAllowedRanges, scheduleItNow);
        }

        public void ScheduleNotificationInSeconds(int id, int notificationTimeInSeconds, string title, string text,
            string url = "", bool ignoreAllowedRanges= false, bool scheduleItNow = false)
        {
            // Cancel if this was already scheduled before
            NotificationsPluginAdapter.CancelNotification(id);

            // Requests of 10 seconds or less, and disabled ids, return after the device cancel
            // without touching the queue, so an earlier queued entry for the same id stays.
            if (notificationTimeInSeconds <= 10 || !IsNotificationEnabled(id))
            {
                return;
            }
            // Converts to long before multiplying by 1000, so long delays do not overflow int.
            long whenExpect = (long) notificationTimeInSeconds * 1000;

            // Local time is used because the hour ranges are local clock times.
            DateTime now = DateTime.Now;
            DateTime notificationTime = now.AddMilliseconds(whenExpect);

            if (!ignoreAllowedRanges)
            {
                notificationTime = FindValidTime(notificationTime);
            }

            // Reuses the queued object for this id if there is one, so the dictionary keeps a
            // single entry per id.
            var notification = notifications.ContainsKey(id) ? notifications[id] : new Notification();
            
            notification.id = id;
            notification.notificationTimeLocal = notificationTime;
            notification.title = title;
            notification.text = ParseEmojis(text);
            notification.url = url;

            notifications[id] = notification;

            if (scheduleItNow)
            {
                // Sends immediately but also leaves the entry queued, so the next pause sends it
                // again under the same id.
                ActualScheduleNotification(notification);
            }
        }

        public void CancelNotification(int id)
        {
            NotificationsPluginAdapter.CancelNotification(id);
            notifications.Remove(id);
        }

        public virtual bool IsNotificationEnabled(int notificationId)
        {
            return true;
        }

        void ActualScheduleNotification(Notification notification)
        {
            // Every condition is checked again at send time, because the game-wide switch, the
            // clock and the per-id flag may have changed since queuing.
            if (GameState.Instance.IsNotificationsDisabled)
            {
                return;
            }
            // If schedule sometimes is smaller than the time in background
            DateTime now = DateTime.Now;
            if (now > notification.notificationTimeLocal)
            {
                return;
            }

            // The delay is recalculated from the current clock. An entry queued for one hour and
            // sent 20 minutes later is scheduled 40 minutes out; anything within 10000 ms is
            // dropped.
            var realMillsToNotification = (long) notification.notificationTimeLocal.Subtract(now).TotalMilliseconds;
            if (realMillsToNotification <= 10000) // Will be too soon
            {
                return;
            }
            if (!IsNotificationEnabled(notification.id))
            {
                return;
            }
            
            NotificationsPluginAdapter.AddNotification(notification.id, realMillsToNotification, notification.title, notification.text, notification.url);

            var eventData = BI.GetDataObject();
            eventData["index"] = notification.id;
            // Reported in whole seconds, truncated from the millisecond delay.
            eventData["time"] = (int) (realMillsToNotification / 1000);
            eventData["id"] = notification.title.Clamp(50);
            eventData["item"] = notification.text.Clamp(50);
            BI.Event("Notification", eventData);
        }

        DateTime FindValidTime(DateTime desiredTime)
        {
            // Returns the requested time unchanged when it falls inside any range. Otherwise it
            // moves forward to the nearest range start, wrapping past midnight; seconds are kept.
            if (hourRanges.Count == 0)
            {
                return desiredTime;
            }
            int hourDesired = desiredTime.Hour;

            // Example: with the single range 09:00-21:00, a time of 23:30 gives 1410 minutes. That
            // is 540 - 1410 = -870, plus 1440 = 570, so the time moves to 09:00 the next day.
            int minuteFromZero = hourDesired * 60 + desiredTime.Minute;
            int closestToZero = -1;
            foreach (var p in hourRanges)
            {
                string[] from = p.from.Split(':');
                int minutesFrom = int.Parse(from[0]) * 60 + int.Parse(from[1]);

                string[] to = p.to.Split(':');
                int minutesTo = int.Parse(to[0]) * 60 + int.Parse(to[1]);

                int closestToRangeWithWarp = -1;
                if (minutesFrom <= minuteFromZero && minuteFromZero <= minutesTo)
                {
                    return desiredTime;
                }

                // Pick the first range that comes after this time
                closestToRangeWithWarp = minutesFrom - minuteFromZero;
                if (closestToRangeWithWarp < 0)
                {
                    closestToRangeWithWarp += 24 * 60; // min needs to be up to tomorrow's from
                }
                
                // Want to throw away these below and also the -1 or 0 (happens when the minute is over to to (possible 20:20 -> 20:10 for range 14:12-20:10)
                if (closestToZero == -1 || closestToRangeWithWarp > 0 && closestToZero > closestToRangeWithWarp)
                {
                    // The first range is always taken; a later range replaces it only when its
                    // forward distance is positive and smaller, since && binds tighter than ||.
                    closestToZero = closestToRangeWithWarp;
                }
            }

            // A zero or negative distance leaves the requested time as it was.
            if (closestToZero > 0)
            {
                desiredTime = desiredTime.AddMinutes(closestToZero);
            }

            return desiredTime;
        }

        /// <summary>
        /// Replaces each literal backslash-U followed by eight alphanumeric characters with the
        /// character at that hex code point; for example, \U0001F600 becomes
        /// char.ConvertFromUtf32(0x1F600).
        /// </summary>
        public string ParseEmojis(string textWithEmojis)
        {
            string parsed = textWithEmojis;
            
            string pattern = @"\\U([a-zA-Z0-9]{8})";
            MatchCollection matches = Regex.Matches(textWithEmojis, pattern);
            for (int i = 0; i < matches.Count; i++)
            {
                // Non-hex letters allowed by the pattern make int.Parse throw, and an invalid code
                // point makes ConvertFromUtf32 throw.
                int codePoint = int.Parse(matches[i].Groups[1].Value, NumberStyles.HexNumber);
                string emoji = char.ConvertFromUtf32(codePoint);
                // Replace swaps every occurrence at once, so later matches of the same code find
                // nothing left to replace.
                parsed = parsed.Replace(matches[i].Groups[0].Value, emoji);
            }
            return parsed;
        }

        /// <summary>
        /// A queued entry; times are local DateTime values compared with DateTime.Now when sent.
        /// </summary>
        protected class Notification
        {
            public int id;
            public DateTime notificationTimeLocal;
            public string title;
            public string text;
            public DateTime notificationExpirationTimeLocal;
            public string url = string.Empty;
        }

        /// <summary>
        /// One notification described by a remote config entry, which schedules and cancels itself
        /// through the singleton.
        /// </summary>
        class RemoteNotification
        {
            const string KEY_ID = "id";
            const string KEY_DELAY_IN_SECONDS = "delay";
            const string KEY_IS_SINCE_INSTALL = "since_install";
            const string KEY_IS_AT_NIGHT = "at_night";
            
            const string KEY_TITLE = "title";
            const string KEY_TITLES_LIST = "titles";
            
            const string KEY_TEXT = "text";
            const string KEY_TEXTS_LIST = "texts";
            
            const string KEY_URL = "url";
            
            public int id;
            public int delayInSeconds;
            public bool delaySinceInstall;
            public bool alsoAtNight;
            public string title;
            public string text;
            public string url;

            public bool InitFromConfig(Dictionary<string, object> config)
            {
                // The id and delay keys must be present. For the title and the text, a single
                // string wins, otherwise a random list entry is picked; an empty list or an empty
                // pick rejects the whole entry.
                if (config == null || !config.ContainsKey(KEY_ID) || !config.ContainsKey(KEY_DELAY_IN_SECONDS))
                {
                    return false;
                }
                
                title = config.GetString(KEY_TITLE);
                if (string.IsNullOrEmpty(title))
                {
                    var titlesList = config.GetStringList(KEY_TITLES_LIST);
                    if (titlesList.Count == 0)
                    {
                        return false;
                    }
                    title = titlesList.ChooseRandom();
                    if (string.IsNullOrEmpty(title))
                    {
                        return false;
                    }
                }
                
                text = config.GetString(KEY_TEXT);
                if (string.IsNullOrEmpty(text))
                {
                    var textsList = config.GetStringList(KEY_TEXTS_LIST);
                    if (textsList.Count == 0)
                    {
                        return false;
                    }
                    text = textsList.ChooseRandom();
                    if (string.IsNullOrEmpty(text))
                    {
                        return false;
                    }
                }

                id = config.GetIntFromJson(KEY_ID, 99);
                delayInSeconds = config.GetIntFromJson(KEY_DELAY_IN_SECONDS, 12 * MathsUtils.SECONDS_IN_HOUR);
                delaySinceInstall = config.GetBool(KEY_IS_SINCE_INSTALL);
                // Passed on as ignoreAllowedRanges, so true skips the hour-range shift.
                alsoAtNight = config.GetBool(KEY_IS_AT_NIGHT);
                url = config.GetString(KEY_URL);

                return true;
            }

            public void Schedule()
            {
                if (delaySinceInstall)
                {
                    // An absolute time counted from install. If that moment has passed or is
                    // within 10 seconds, the scheduling call drops it.
                    double alertTimeSinceEpoch = GameState.Instance.InstallTime + delayInSeconds;
                    NotificationsManager.Instance.ScheduleNotificationAt(id, alertTimeSinceEpoch, title, text, url, alsoAtNight);
                }
                else
                {
                    // Counted from now, so every Init or Reconfigure restarts this countdown.
                    NotificationsManager.Instance.ScheduleNotificationInSeconds(id, delayInSeconds, title, text, url, alsoAtNight);
                }
            }

            public void Cancel()
            {
                // Removes the notification from both the device and the pending queue.
                NotificationsManager.Instance.CancelNotification(id);
            }
        }
    }
}
