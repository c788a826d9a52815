// Stand-in for the Facebook SDK for Unity (Facebook.Unity): Init succeeds; nobody can sign in, so logins and dialogs answer cancelled and graph calls answer with an error, unless the host signs a user in or answers the graph.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }
	public enum OGActionType { SEND, ASKFOR, TURN }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
	public interface IGraphResult : IResult {}
	public interface IShareResult : IResult { string PostId { get; } }
	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }
		IEnumerable<string> To { get; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public AccessToken AccessToken { get; set; }
		public string PostId { get; set; }
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; }

		public static Result Of(string raw)
		{
			return new Result { RawResult = raw, ResultDictionary = MiniJSON.Json.Deserialize(raw) as IDictionary<string, object> };
		}

		public static Result Cancel() { return new Result { Cancelled = true, Error = "Cancelled by the user", RawResult = "{\"cancelled\":true}" }; }
	}

	public static class FB
	{
		static string signedInUser;
		static List<string> grantable;

		/// <summary>Every call made to the SDK, e.g. "API POST /12345678/scores", "ShareLink", "AppRequest", "LogOut".</summary>
		public static readonly List<string> Calls = new List<string>();

		/// <summary>The host's answer to a graph query: the raw JSON, or null for the default error answer.</summary>
		public static Func<string, HttpMethod, string> GraphAnswer;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
		/// <summary>
		/// A fixed id, where the SDK gives the app id set in its Facebook settings.
		/// </summary>
		public static string AppId { get { return "100000000000000"; } }

		/// <summary>Host side: the next logins answer as this user, who grants the given permissions when asked.</summary>
		public static void SignIn(string userId, params string[] permissions)
		{
			signedInUser = userId;
			grantable = permissions.ToList();
		}

		/// <summary>Host side: forgets the user, the token, the calls and the answers.</summary>
		public static void Reset()
		{
			IsInitialized = false;
			signedInUser = null;
			grantable = null;
			AccessToken.CurrentAccessToken = null;
			GraphAnswer = null;
			Calls.Clear();
		}

		/// <summary>
		/// Marks the SDK ready and calls onInitComplete at once; onHideUnity and authResponse are
		/// ignored, so no hide callback ever comes.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() { Calls.Add("ActivateApp"); }

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Calls.Add("LogAppEvent " + logEvent);
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn("LogInWithReadPermissions", permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn("LogInWithPublishPermissions", permissions, callback);
		}

		static void LogIn(string call, IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Calls.Add(call + " " + string.Join(",", permissions ?? new string[0]));
			Result result;
			if (signedInUser == null)
			{
				result = Result.Cancel();
			}
			else
			{
				// Unlike the SDK, no dialog opens: the user set by SignIn gets those asked
				// permissions that are in its grantable list, added to the current token's, and a
				// new token holds them.
				var granted = AccessToken.CurrentAccessToken == null ? new List<string>() : AccessToken.CurrentAccessToken.Permissions.ToList();
				granted.AddRange((permissions ?? new string[0]).Where(p => grantable.Contains(p) && !granted.Contains(p)));
				AccessToken.CurrentAccessToken = new AccessToken { UserId = signedInUser, Permissions = granted };
				result = Result.Of("{\"user_id\":\"" + signedInUser + "\"}");
				result.AccessToken = AccessToken.CurrentAccessToken;
			}
			if (callback != null) callback(result);
		}

		public static void LogOut()
		{
			Calls.Add("LogOut");
			AccessToken.CurrentAccessToken = null;
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Calls.Add("ShareLink " + contentURL);
			// Every share answers cancelled.
			if (callback != null) callback(Result.Cancel());
		}

		public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			AppRequest("AppRequest " + message, callback);
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			AppRequest("AppRequest " + actionType + " " + message, callback);
		}

		static void AppRequest(string call, FacebookDelegate<IAppRequestResult> callback)
		{
			Calls.Add(call);
			if (callback != null) callback(Result.Cancel());
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Calls.Add("API " + method + " " + query);
			var raw = GraphAnswer == null ? null : GraphAnswer(query, method);
			// No request is made: GraphAnswer gives the reply, and without one the callback gets
			// an error; formData is ignored.
			var result = raw == null ? new Result { Error = "No network connection", RawResult = "" } : Result.Of(raw);
			if (callback != null) callback(result);
		}
	}
}
