/*
 * Posts the player's score to the Graph scores edge and fetches the app's score list, with
 * knownScore as the shared high-water mark that decides whether a post is needed. PostScore
 * records the score in lastScore, then either posts it or, lacking the publish permission, asks
 * for it. RequestPublishPermissions re-enters PostScore with lastScore once permission arrives.
 * The fetch callback reports a user-to-score map through OnScoresReceived and raises knownScore
 * from the player's own entry. All state is static and lasts for the session.
 */
namespace Zaltarex.Social
{
    using Collections;
    using Facebook.Unity;
    using UnityEngine;
    using JSONObject = System.Collections.Generic.Dictionary<string, object>;

    public static class FacebookLeaderboard
    {
        public static uint knownScore = 0;
        public static float lastScoresFetchedTime;
        static bool askedForPublishPermission;
        static bool gotPublishPermission;
        static uint lastScore = 0;

        static readonly string PUBLISH_PERMISSIONS = "publish_actions";

        public static event System.Action BeforeAskingToPostScore;
        public static event System.Action<string, OrderedMap<string, uint>> OnScoresReceived;

        public static void PostScore(uint score, bool force = false)
        {

            // Example: with knownScore 100, PostScore(80) stops here, PostScore(150) goes on, and
            // force skips the check.
            if (!force && score <= knownScore)
            {
                return;
            }

            // Stored before the login and permission checks, so RequestPublishPermissions'
            // callback can still post it once permission is granted.
            lastScore = score;

            if (!FacebookController.Instance.IsLoggedIn)
            {
                return;
            }

            // A granted permission is cached; the check is repeated only while it has not been
            // seen.
            if (!gotPublishPermission)
            {
                gotPublishPermission = FacebookController.Instance.CheckPermission(PUBLISH_PERMISSIONS);
                if (!gotPublishPermission)
                {
                    // askedForPublishPermission is never cleared, so after the first prompt,
                    // unforced posts without permission return here and only a forced call prompts
                    // again.
                    if (!force && askedForPublishPermission)
                    {
                        return;
                    }

                    askedForPublishPermission = true;
                    // With a subscriber, this call only raises the event and does not request
                    // permission itself; nothing is posted by this call either way.
                    if (BeforeAskingToPostScore != null)
                    {
                        BeforeAskingToPostScore();
                    }
                    else
                    {
                        RequestPublishPermissions();
                    }

                    return;
                }
            }

            FB.API(string.Format("/{0}/scores", FacebookController.Instance.UserId), HttpMethod.POST, (result) =>
               {
                   // knownScore is raised only in the callback and only for a post that succeeded,
                   // so a failed score is posted again later. The comparison keeps an older, lower
                   // score that finishes late from lowering it.
                   if (result.Error == null && knownScore < score)
                   {
                       knownScore = score;
                   }
               }, new System.Collections.Generic.Dictionary<string, string> { { "score", score.ToString() } });
        }

        public static event System.Action<bool> OnGotPermissions;

        public static void RequestPublishPermissions()
        {
            if (!FacebookController.Instance.IsLoggedIn)
            {
                return;
            }

            FacebookController.Instance.RequestPermissions(PUBLISH_PERMISSIONS, (success) =>
            {
                gotPublishPermission = success;
                // The repost is unforced; gotPublishPermission is now true, so PostScore goes
                // straight to the API call if lastScore still beats knownScore.
                if (gotPublishPermission && lastScore > knownScore)
                {
                    PostScore(lastScore);
                }

                if (OnGotPermissions != null)
                {
                    OnGotPermissions(success);
                }
            });
        }

        public static void FetchScores()
        {
            if (!FacebookController.Instance.IsLoggedIn)
            {
                return;
            }

            FB.API(string.Format("/{0}/scores?fields=user,score", FB.AppId), HttpMethod.GET, OnScoresReceivedCallback);
            // The same clock as the success path, so the stamp can be compared with either.
            lastScoresFetchedTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Every outcome raises OnScoresReceived once: an error text with a null map, or null with
        /// the parsed map.
        /// </summary>
        static void OnScoresReceivedCallback(IGraphResult result)
        {
            if (result.Error != null)
            {
                if (OnScoresReceived != null)
                {
                    OnScoresReceived(result.Error, null);
                }

                return;
            }


            var dict = result.ResultDictionary;
            if (dict == null)
            {
                if (OnScoresReceived != null)
                {
                    OnScoresReceived("Failed to parse response JSON", null);
                }

                return;
            }

            try {
                var scores = dict.GetList("data");
                var scoresByUser = new OrderedMap<string, uint>(scores.Count);

                for (int i = 0; i < scores.Count; i++)
                {
                    // JSONObject is the concrete Dictionary type, so an entry of any other type is
                    // null here and the next line throws into the catch below.
                    var rawEntry = scores[i] as JSONObject;


                    JSONObject userObj = rawEntry.GetDictionary("user");
                    string userId = userObj.GetString("id", string.Empty);

                    string name = userObj.GetString("name", string.Empty);
                    // Names are stored as entries are read, so a failure on a later entry still
                    // leaves earlier names stored and knownScore possibly raised, though no map is
                    // reported.
                    FacebookUserDetails.Store(userId, name);

                    // A missing score counts as 0. A repeated user id keeps its first place in the
                    // map and takes the later score.
                    uint score = rawEntry.GetUintFromJson("score", 0);
                    scoresByUser.Add(userId, score);

                    // Taking the player's score from the server keeps PostScore from sending a
                    // score that is not higher.
                    if (userId == FacebookController.Instance.UserId)
                    {
                        if (score > knownScore)
                        {
                            knownScore = score;
                        }
                    }
                }


                lastScoresFetchedTime = Time.realtimeSinceStartup;

                if (OnScoresReceived != null)
                {
                    OnScoresReceived(null, scoresByUser);
                }
            }
            catch (System.Exception ex)
            {
                if (OnScoresReceived != null)
                {
                    OnScoresReceived(ex.ToString(), null);
                }
            }    
        }
    }
}
