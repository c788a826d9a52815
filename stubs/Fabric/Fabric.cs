// Stand-in for the Fabric Crashlytics and Answers SDKs: prints and records what they are given.
using System.Collections.Generic;
using System.Linq;

namespace Fabric.Crashlytics
{
	public static class Crashlytics
	{
		public static readonly List<string> Logs = new List<string>();
		public static readonly Dictionary<string, string> Keys = new Dictionary<string, string>();

		/// <summary>
		/// Keeps the message in Logs and prints it to the console, where the Crashlytics SDK sends
		/// it with the next crash report.
		/// </summary>
		public static void Log(string message) { Logs.Add(message); System.Console.WriteLine("Crashlytics: " + message); }
		public static void SetKeyValue(string key, string value) { Keys[key] = value; }
	}
}

namespace Fabric.Answers
{
	public static class Answers
	{
		public static readonly List<string> Events = new List<string>();

		public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null) { Record(eventName, customAttributes); }
		public static void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null) { Record("Login " + method + " " + success, customAttributes); }
		public static void LogShare(string method = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null) { Record("Share " + method + " " + contentName, customAttributes); }

		static void Record(string text, Dictionary<string, object> attributes)
		{
			if (attributes != null && attributes.Count > 0) text += " {" + string.Join(", ", attributes.Select(a => a.Key + "=" + a.Value)) + "}";
			Events.Add(text);
			System.Console.WriteLine("Answers: " + text);
		}
	}

	public class Event {}
}
