using System;
using System.Collections.Generic;
using Facebook.Unity;
using Zaltarex.Collections;
using UnityEngine;

namespace Zaltarex.Social
{
	/// <summary>
	/// Store info about facebook users.
	/// This can be used to store details of any user (e.g. friends), not just the currently logged-in user.
	/// </summary>
	[Serializable]
	public class FacebookUserDetails
	{
		/// <summary>
		/// Cache of facebook users for quick fetching.
		/// After getting a details or a picture from OnDetailsResponse / OnPictureResponse events,
		/// you can get that from the cache.
		/// </summary>
		private static readonly Dictionary<string, FacebookUserDetails> usersCache = new Dictionary<string, FacebookUserDetails>();

		/// <summary>
		/// Contains all logged in user's facebook friends, name-id pairs.
		/// (only contains friends that play the game, not all facebook friends)
		/// </summary>
		public static readonly Dictionary<string, string> playingFriends = new Dictionary<string, string>();
		private static float lastPlayingFriendsFetchedTime;

		/// <summary>
		/// Contains all logged in user's facebook friends who can be invited, name-id pairs.
		/// </summary>
		public static readonly Dictionary<string, string> invitableFriends = new Dictionary<string, string>();
		private static float lastInvitableFriendsFetchedTime;

		/// <summary>
		/// Facebook friends data should be considered fresh for this amount of time.
		/// </summary>
		private const float FRIENDS_CACHE_TIME_IN_SECONDS = 120f;

		/// <summary>
		/// Called when fetched user details. Might not be called upon Get() since caching is involved.
		/// </summary>
		public static event Action<FacebookUserDetails> OnFetchedUserDetails;

		/// <summary>
		/// Response with with profile picture URL, or error if could not.
		/// </summary>
		public static event Action<string, string> OnPictureUrlResponse;

		/// <summary>
		/// Called with error if failed, or the user's ID if succeeded.
		/// params are error (or null) and userDetails (or null if failed)
		/// </summary>
		public static event Action<string, FacebookUserDetails> OnDetailsResponse;

		/// <summary>
		/// Called with error if failed, or the user's ID if succeeded.
		/// params are error (or null) and picture (or null if failed)
		/// </summary>
		public static event Action<string, Texture> OnPictureResponse;

		/// <summary>
		/// Called with error if failed, or the user's friend list if succeeded.
		/// params are error (or null) and friends (or null if failed)
		/// </summary>
		public static event FriendsResponse OnPlayingFriendsResponse;

		/// <summary>
		/// Called with error if failed, or the user's friend list if succeeded.
		/// params are error (or null) and friends (or null if failed)
		/// </summary>
		public static event FriendsResponse OnInvitableFriendsResponse;

		/// <summary>
		/// ID
		/// </summary>
		public string id;

		/// <summary>
		/// Name (non-personal)
		/// </summary>
		public string name;

		/// <summary>
		/// First name (personal)
		/// </summary>
		public string firstName;

		/// <summary>
		/// Last name (personal)
		/// </summary>
		public string lastName;

		/// <summary>
		/// Gender as written in their profile (personal)
		/// </summary>
		public GameState.Gender gender; // unknown by default

		/// <summary>
		/// Language and country code
		/// </summary>
		public string locale;

		/// <summary>
		/// Ages as written in their profile (personal)
		/// </summary>
		public int minAge;

		/// <summary>
		/// Ages as written in their profile (personal)
		/// </summary>
		public int maxAge;

		/// <summary>
		/// URL of profile picture.
		/// </summary>
		public string pictureUrl;

		/// <summary>
		/// Facebook profile picture.
		/// </summary>
		public Texture picture;

		/// <summary>
		/// Every URL response, cached or fetched, goes on to load the texture, so FetchPicture ends
		/// in OnPictureResponse through this chain.
		/// </summary>
		static FacebookUserDetails()
		{
			OnPictureUrlResponse += LoadPictureOnGotUrl;
		}

		/// <summary>
		/// Cache this user and add to the usersCache
		/// </summary>
		public static void Store(string id, string name = null, string firstName = null, string lastName = null,
			Texture picture = null)
		{
			// A new entry is not cached until the assignment at the end of this method.
			FacebookUserDetails details = GetFromCacheOrCreate(id);

			// Null or empty arguments keep the cached values, so partial details can be merged
			// into an existing entry.
			if (!string.IsNullOrEmpty(name))
			{
				details.name = name;
			}

			if (!string.IsNullOrEmpty(firstName))
			{
				details.firstName = firstName;
			}

			if (!string.IsNullOrEmpty(lastName))
			{
				details.lastName = lastName;
			}

			if (picture != null)
			{
				details.picture = picture;
			}

			usersCache[id] = details;
		}

		/// <summary>
		/// Cache this user and add to the usersCache
		/// </summary>
		public static void Store(FacebookUserDetails details)
		{
			// Replaces any cached entry for this id wholesale; details.id must not be null, since
			// a null dictionary key throws.
			usersCache[details.id] = details;
		}

		/// <summary>
		/// Get the cache of the user's details if it was cached, otherwise null.
		/// </summary>
		public static FacebookUserDetails Get(string id)
		{
			// Null or empty ids return null instead of throwing on lookup.
			if (!string.IsNullOrEmpty(id) && usersCache.ContainsKey(id))
				return usersCache[id];

			return null;
		}

		/// <summary>
		/// Fetch the user details, registered thorugh OnDetailsResponse.
		/// </summary>
		public static void Fetch(string id, string details = "id,first_name,last_name,gender,locale,age_range")
		{
			// The field list goes into the query unchanged, e.g. id "42" with the defaults gives
			// "/42?fields=id,first_name,last_name,gender,locale,age_range".
			FB.API(string.Format("/{0}?fields={1}", id, details), HttpMethod.GET,
				OnDetailsResponseCallback);
		}

		/// <summary>
		/// Fetch the user's profile picture URL, registered through OnPictureUrlResponse.
		/// </summary>
		public static void FetchPictureUrl(string id, int width = 128, int height = 128)
		{
			// A cached URL is reported at once, with no request, whatever width and height are
			// asked for.
			if (usersCache.ContainsKey(id))
			{
				FacebookUserDetails cachedUser = usersCache[id];
				if (!string.IsNullOrEmpty(cachedUser.pictureUrl))
				{
					if (OnPictureUrlResponse != null)
					{
						OnPictureUrlResponse(id, cachedUser.pictureUrl);
					}

					return;
				}
			}

			string url = FacebookUtils.GetPictureURL(id, width, height);
			FB.API(url, HttpMethod.GET, delegate(IGraphResult result)
			{
				if (result.Error != null)
				{
					if (OnPictureUrlResponse != null)
					{
						// On failure the first argument is the error text, not the id;
						// LoadPictureOnGotUrl forwards it to OnPictureResponse.
						OnPictureUrlResponse(result.Error, null);
					}

					return;
				}

				string pictureURL = FacebookUtils.DeserializePictureURLString(result.RawResult);

				// cache
				FacebookUserDetails details = GetFromCacheOrCreate(id);
				// Only the URL is set; other cached fields are kept.
				details.pictureUrl = pictureURL;
				usersCache[id] = details;

				if (OnPictureUrlResponse != null)
				{
					OnPictureUrlResponse(id, pictureURL);
				}
			});
		}

		/// <summary>
		/// Fetch the user's profile Profile, registered through OnPictureResponse.
		/// </summary>
		public static void FetchPicture(string id, int width = 128, int height = 128)
		{
			// try cache
			if (usersCache.ContainsKey(id))
			{
				FacebookUserDetails cachedUser = usersCache[id];
				// Unity object truthiness: a destroyed texture counts as missing and is fetched
				// again.
				if (cachedUser.picture)
				{
					if (OnPictureResponse != null)
					{
						OnPictureResponse(id, cachedUser.picture);
					}

					return;
				}
			}

			// Ids shorter than 6 characters are rejected before any request is made.
			bool isValid = id.Length >= 6; // to make sure we don't get picture for incorrect ids
			if (!isValid)
			{
				if (OnPictureResponse != null)
				{
					OnPictureResponse("Invalid id", null);
				}

				return;
			}

			// The texture arrives later through OnPictureUrlResponse and LoadPictureOnGotUrl.
			FetchPictureUrl(id, width, height);
		}

		/// <summary>
		/// Fetch the user's FB friends who play the game, registered through OnPlayingFriendsResponse.
		/// Cached if called lately.
		/// </summary>
		public static void GetPlayingFriends()
		{
			// When logged out, no response event is raised at all.
			if (!ScriptableSingleton<FacebookController>.Instance.IsLoggedIn)
			{
				return;
			}
			
			// The cache is used only when it is non-empty and at most 120 s old. Fetched at 100 s,
			// a call at 215 s is served from cache, and one at 221 s fetches again. An empty list
			// always fetches. Real time, so timeScale has no effect.
			if (playingFriends != null && playingFriends.Count > 0
			                             && Time.realtimeSinceStartup - lastPlayingFriendsFetchedTime <=
			                             FRIENDS_CACHE_TIME_IN_SECONDS)
			{
				if (OnPlayingFriendsResponse != null)
				{
					OnPlayingFriendsResponse(null, playingFriends);
				}

				return;
			}

			// Listeners reading playingFriends see it empty while the request is pending.
			playingFriends.Clear();
			// Each entry returned by the app's scores endpoint holds a user object with id and
			// name.
			FB.API(string.Format("/{0}/scores?fields=user", FB.AppId), HttpMethod.GET,
				OnPlayingFriendsResponseCallback); // /{app-id}/scores?fields=user
		}

		/// <summary>
		/// Fetch the user's FB friends who can be invited, registered through OnInvitableFriendsResponse.
		/// Cached if called lately.
		/// </summary>
		public static void GetInvitableFriends()
		{
			if (!ScriptableSingleton<FacebookController>.Instance.IsLoggedIn)
			{
				return;
			}

			if (invitableFriends != null && invitableFriends.Count > 0
			                             && Time.realtimeSinceStartup - lastInvitableFriendsFetchedTime <=
			                             FRIENDS_CACHE_TIME_IN_SECONDS)
			{
				if (OnInvitableFriendsResponse != null)
				{
					OnInvitableFriendsResponse(null, invitableFriends);
				}

				return;
			}

			invitableFriends.Clear();
			FB.API("/me/invitable_friends?limit=300", HttpMethod.GET, OnInvitableFriendsResponseCallback);
		}

		/// <summary>
		/// Callback when fetched playing friends the user.
		/// </summary>
		private static void OnPlayingFriendsResponseCallback(IGraphResult result)
		{
			if (result.Error != null)
			{
				// if it failed, still active and could retry, we don't want to show our cached friends - they're stale
				if (OnPlayingFriendsResponse != null)
				{
					// On error the dictionary stays as it was cleared.
					OnPlayingFriendsResponse(result.Error, null);
				}

				return;
			}

			IDictionary<string, object> resultData = result.ResultDictionary;
			if (resultData == null)
			{
				if (OnPlayingFriendsResponse != null)
				{
					OnPlayingFriendsResponse("Failed to parse response JSON", null);
				}

				return;
			}

			try
			{
				// Cleared again so the list holds only this response.
				playingFriends.Clear();
				var data = resultData.GetList("data");
				foreach (object user in data)
				{
					var userDict = (user as Dictionary<string, object>).GetDictionary("user");
					string id = userDict.GetString("id", string.Empty);
					string name = userDict.GetString("name", string.Empty);

					// A duplicate id throws here; the catch reports it as an error, with the
					// entries added so far left in the dictionary.
					playingFriends.Add(id, name);

					// cache
					FacebookUserDetails details = GetFromCacheOrCreate(id);
					details.name = name;
					usersCache[id] = details;
				}

				// The timestamp is set only after a full parse, so failures never extend the cache
				// lifetime.
				lastPlayingFriendsFetchedTime = Time.realtimeSinceStartup;
				if (OnPlayingFriendsResponse != null)
				{
					OnPlayingFriendsResponse(null, playingFriends);
				}
			}
			catch (Exception e)
			{
				if (OnPlayingFriendsResponse != null)
				{
					OnPlayingFriendsResponse(e.ToString(), null);
				}
			}
		}

		/// <summary>
		/// Callback when fetched invitable friends the user.
		/// </summary>
		private static void OnInvitableFriendsResponseCallback(IGraphResult result)
		{
			if (result.Error != null)
			{
				// if it failed, still active and could retry, we don't want to show our cached friends - they're stale
				if (OnInvitableFriendsResponse != null)
				{
					OnInvitableFriendsResponse(result.Error, null);
				}

				return;
			}

			IDictionary<string, object> resultData = result.ResultDictionary;
			if (resultData == null)
			{
				if (OnInvitableFriendsResponse != null)
				{
					OnInvitableFriendsResponse("Failed to parse response JSON", null);
				}

				return;
			}

			try
			{
				// Cleared again so the list holds only this response.
				invitableFriends.Clear();
				var data = resultData.GetList("data");
				foreach (object user in data)
				{
					var userDict = user as Dictionary<string, object>;
					string id = userDict.GetString("id", string.Empty);
					string name = userDict.GetString("name", string.Empty);

					invitableFriends.Add(id, name);

					// cache
					FacebookUserDetails details = GetFromCacheOrCreate(id);
					details.name = name;
					// Missing names and picture URL become empty strings, overwriting earlier
					// cached values.
					details.firstName = userDict.GetString("first_name", string.Empty);
					details.lastName = userDict.GetString("last_name", string.Empty);
					var picture = userDict.GetDictionary("picture");
					var pictureData = picture.GetDictionary("data");
					details.pictureUrl = pictureData.GetString("url", string.Empty);
					usersCache[id] = details;
				}

				lastInvitableFriendsFetchedTime = Time.realtimeSinceStartup;
				if (OnInvitableFriendsResponse != null)
				{
					OnInvitableFriendsResponse(null, invitableFriends);
				}
			}
			catch (Exception e)
			{
				if (OnInvitableFriendsResponse != null)
				{
					OnInvitableFriendsResponse(e.ToString(), null);
				}
			}
		}

		/// <summary>
		/// Callback when we got the pictureURL and need to load it.
		/// </summary>
		private static void LoadPictureOnGotUrl(string idOrError, string url)
		{
			// Gets an id with a URL, or error text with a null URL; the latter is passed on with a
			// null picture.
			if (string.IsNullOrEmpty(url))
			{
				if (OnPictureResponse != null)
				{
					OnPictureResponse(idOrError, null);
				}

				return;
			}

			// load picture async
			FacebookUtils.LoadPictureFromUrl(url, delegate(string loadedUrl, Texture2D picture)
			{
				// cache
				FacebookUserDetails details = GetFromCacheOrCreate(idOrError);
				details.picture = picture;
				usersCache[idOrError] = details;
				if (OnPictureResponse != null)
				{
					OnPictureResponse(idOrError, picture);
				}
			});
		}

		/// <summary>
		/// Callback when loaded user details.
		/// </summary>
		private static void OnDetailsResponseCallback(IGraphResult result)
		{
			if (result.Error != null)
			{
				if (OnDetailsResponse != null)
				{
					OnDetailsResponse(result.Error, null);
				}

				return;
			}

			IDictionary<string, object> resultData = result.ResultDictionary;
			if (resultData == null)
			{
				if (OnDetailsResponse != null)
				{
					OnDetailsResponse("Failed to parse response JSON", null);
				}

				return;
			}

			try
			{
				string id = resultData.GetString("id", string.Empty);

				FacebookUserDetails details = GetFromCacheOrCreate(id);
				// Each default is the current value, so fields missing from the response keep what
				// was cached.
				details.firstName = resultData.GetString("first_name", details.firstName);
				details.lastName = resultData.GetString("last_name", details.lastName);

				// Values other than female or male leave gender unchanged.
				string genderStr = resultData.GetString("gender", details.gender.ToString()).ToLowerInvariant();
				switch (genderStr)
				{
					case "female":
						details.gender = GameState.Gender.Female;
						break;
					case "male":
						details.gender = GameState.Gender.Male;
						break;
				}

				details.locale = resultData.GetString("locale", details.locale);

				// If age_range holds only one of min or max, the other keeps its previous value.
				var ageRangeObj = resultData.GetDictionary("age_range");
				if (ageRangeObj != null)
				{
					details.minAge = ageRangeObj.GetIntFromJson("min", details.minAge);
					details.maxAge = ageRangeObj.GetIntFromJson("max", details.maxAge);
				}

				// cache
				usersCache[id] = details;

				// On success the first argument is the id.
				if (OnDetailsResponse != null)
				{
					OnDetailsResponse(id, details);
				}

				if (OnFetchedUserDetails != null)
				{
					OnFetchedUserDetails(details);
				}
			}
			catch (Exception e)
			{
				if (OnDetailsResponse != null)
				{
					OnDetailsResponse(e.ToString(), null);
				}
			}
		}

		/// <summary>
		/// If cached, return it.
		/// If not, return a new entry (but do not cache).
		/// </summary>
		private static FacebookUserDetails GetFromCacheOrCreate(string id)
		{
			// Callers must store the returned object themselves for a new entry to be cached.
			if (usersCache.ContainsKey(id))
				return usersCache[id];
			return new FacebookUserDetails { id = id }; // gender=unknown
		}

		/// <summary>
		/// Response from a friend fetching request.
		/// error is null is success, and friends is null if failed.
		/// Keys are facebookIds, values are facebookNames.
		/// </summary>
		public delegate void FriendsResponse(string error, Dictionary<string, string> friends);
	}
}
