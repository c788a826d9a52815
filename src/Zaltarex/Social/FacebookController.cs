/*
 * Wraps the Facebook SDK for login, logout, permission requests, app event logging and score
 * posting, as a scriptable singleton. OnGameAwake hooks score posting and initializes the SDK, or
 * goes straight to the init-complete path if the SDK is already initialized. That path activates
 * the app, replays events queued before the SDK was ready, and raises OnLoggedIn for an existing
 * session. Login and permission requests finish in SDK callbacks, which report to BI and
 * Crashlytics before raising events or calling the caller's callback. Logout raises OnLoggedOut
 * only after a coroutine sees IsLoggedIn turn false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Zaltarex.Reporting;
using Zaltarex.Utils;

namespace Zaltarex.Social
{
        [CreateAssetMenu(menuName = "Social/Facebook Controller", fileName = "FacebookController")]
        public class FacebookController : ScriptableSingleton<FacebookController>
        {
            public static event Action OnLoggedIn;
            public static event Action OnLoggedOut;

            [Tooltip("The permissions to request at login.")]
            public string[] permissions;

            public string UserId
            {
                get
                {
                    // Returns null both when there is no token and when its user id is empty, so
                    // callers check for a single "no user" value.
                    if (CurrentAccessToken != null && !string.IsNullOrEmpty(CurrentAccessToken.UserId))
                    {
                        return CurrentAccessToken.UserId;
                    }
                    return null;
                }
            }

            public bool IsLoggedIn
            {
                get
                {
                    return FB.IsLoggedIn;
                }
            }

            public AccessToken CurrentAccessToken { get => AccessToken.CurrentAccessToken; }

            public override void OnGameAwake()
            {
                base.OnGameAwake();
                // Removing before adding keeps exactly one subscription even if OnGameAwake runs
                // more than once.
                GameEngine.OnScorePosted -= PostScore;
                GameEngine.OnScorePosted += PostScore;
                if (!FB.IsInitialized)
                {
                    try
                    {
                        // Init failures are reported to BI and not rethrown.
                        FB.Init(OnInitComplete, OnHideUnity);
                    }
                    catch (Exception e)
                    {
                        BI.Error("FBInit", e);
                    }
                }
                else
                {
                    OnInitComplete();
                }
            }



            public void Login()
            {
                Fabric.Crashlytics.Crashlytics.Log("FBLoginAttempt");
                // Asks for the read permissions set in the inspector; the outcome arrives in
                // LoginCallback.
                FB.LogInWithReadPermissions(permissions, LoginCallback);
            }

            public bool CheckPermission(string permission)
            {
                // A null permission counts as granted, matching how RequestPermissions skips null
                // arguments.
                return permission == null || (CurrentAccessToken != null && CurrentAccessToken.Permissions.Contains(permission));
            }

            public void RequestPermissions(string permission, Action<bool> OnPermissionsRequested = null, string permission2 = null, string permission3 = null)
            {
                // Only non-null permissions missing from the current token are requested, and with
                // no token every non-null one is requested. For example, passing "a" and "b" while
                // the token holds "a" requests only ["b"].
                List<string> permissionsList = new List<string>();
                if (permission != null)
                {
                    if (CurrentAccessToken == null || !CurrentAccessToken.Permissions.Contains(permission))
                    {
                        permissionsList.Add(permission);
                    }
                }
                if (permission2 != null)
                {
                    if (CurrentAccessToken == null || !CurrentAccessToken.Permissions.Contains(permission2))
                    {
                        permissionsList.Add(permission2);
                    }
                }
                if (permission3 != null)
                {
                    if (CurrentAccessToken == null || !CurrentAccessToken.Permissions.Contains(permission3))
                    {
                        permissionsList.Add(permission3);
                    }
                }

                // With nothing left to ask for, the callback gets true at once and the SDK is not
                // contacted.
                if (permissionsList.Count == 0)
                {
                    if (OnPermissionsRequested != null)
                    {
                        OnPermissionsRequested(true);
                    }
                    return;
                }

                Fabric.Crashlytics.Crashlytics.Log("FBRequestPermissions");
                // The filtered list is captured so the callback can check each requested
                // permission against the new token.
                FB.LogInWithPublishPermissions(permissionsList,
                    result => RequestPermissionsCallback(result, OnPermissionsRequested, permissionsList));
            }

            public void Logout()
            {
                Fabric.Crashlytics.Crashlytics.Log("FBLogoutAttempt");
                FB.LogOut();

                var data = BI.GetDataObject();
                data["FBID"] = UserId;
                BI.Event("FBLogout", data);
                Fabric.Crashlytics.Crashlytics.Log("FBLogout");
                // Just because GM doesn't fire synchronously. Sadly
                if (OnLoggedOut != null)
                {
                    // Listeners are checked again inside the continuation because they may
                    // unsubscribe while the condition is pending.
                    CoroutineUtils.WaitForCondition(GameController.Instance, () => !IsLoggedIn, () =>
                    {
                        if (OnLoggedOut != null)
                            OnLoggedOut();
                    });
                }
            }

            /// <summary>
            /// Forwards each score raised by GameEngine.OnScorePosted to the Facebook leaderboard.
            /// </summary>
            private static void PostScore(uint score)
            {
                FacebookLeaderboard.PostScore(score);
            }

            /// <summary>
            /// Lets code that subscribes late receive OnLoggedIn again without a new login.
            /// </summary>
            public static void RepostLoggedInEvent()
            {
                if (OnLoggedIn != null)
                    OnLoggedIn();
            }

            private void OnInitComplete()
            {
                // If the SDK is still not initialized, the queue is not replayed and waits for a
                // later successful call.
                if (!FB.IsInitialized)
                    return;
                FB.ActivateApp();
                if (preInitActions != null)
                {
                    foreach (System.Action action in preInitActions)
                    {
                        action();
                    }
                    // The queue is nulled after replay, so it runs only once and later LogEvent
                    // calls go straight to the SDK.
                    preInitActions = null;
                }
                if (FB.IsLoggedIn && OnLoggedIn != null)
                {
                    OnLoggedIn();
                }
            }

            /// <summary>
            /// Holds app-event calls made while FB.IsInitialized is false. It is created lazily in
            /// LogEvent and set back to null by OnInitComplete.
            /// </summary>
            private static List<System.Action> preInitActions;
            public static void LogEvent(string eventName, float? valueToSum = null, Dictionary<string, object> parameters = null)
            {
                if (!FB.IsInitialized)
                {
                    if (preInitActions == null)
                    {
                        preInitActions = new List<System.Action>();
                    }
                    // The closure captures this call's arguments, so the queued event is sent
                    // later with these same values.
                    preInitActions.Add(() => FB.LogAppEvent(eventName, valueToSum, parameters));
                    return;
                }

                FB.LogAppEvent(eventName, valueToSum, parameters);
            }

            private void LoginCallback(ILoginResult result)
            {
                // A null or empty Error counts as success in the Answers login log.
                bool isSuccess = string.IsNullOrEmpty(result.Error);
                Fabric.Answers.Answers.LogLogin("Facebook", isSuccess, null);
                if (!isSuccess)
                {
                    BI.Error("FBLogin", result.Error);
                    // A failure shows an info popup but does not return, so the FB.IsLoggedIn
                    // check below still runs.
                    Zaltarex.UI.UIManager.instance.ShowInfo("Failed to connect to Facebook.\nPlease try again later", true, false, null);
                }

                // The BI login event and OnLoggedIn depend on FB.IsLoggedIn, not on isSuccess.
                if (FB.IsLoggedIn)
                {
                    Fabric.Crashlytics.Crashlytics.Log("FBLogin");

                    var data = BI.GetDataObject();
                    data["FBID"] = UserId;
                    BI.Event("FBLogin", data);
                    Zaltarex.Engagement.RemoteCommunicationManager.SendEvent("Facebook", "Login");

                    if (OnLoggedIn != null)
                    {
                        OnLoggedIn();
                    }
                }
            }

            private void RequestPermissionsCallback(ILoginResult result, Action<bool> OnPermissionsRequested, List<string> permissions)
            {
                // An error, a cancellation or a missing token each report false to the caller, and
                // only errors also go to BI.
                if (!string.IsNullOrEmpty(result.Error))
                {
                    OnPermissionsRequested?.Invoke(false);
                    BI.Error("FBPermissions", result.Error);
                    Fabric.Crashlytics.Crashlytics.Log("FBPermissionsError");
                    return;
                }

                // Cancelled or didn't get the token for some reason
                if (result.Cancelled || result.AccessToken == null)
                {
                    Fabric.Crashlytics.Crashlytics.Log("FBPermissionsCancel");
                    OnPermissionsRequested?.Invoke(false);
                    return;
                }

                Fabric.Crashlytics.Crashlytics.Log("FBGotPermissions");

                // Even on success, the callback gets false if any requested permission is missing
                // from the new token, for example when the player grants only one of two.
                if (OnPermissionsRequested != null)
                {
                    foreach (var permission in permissions)
                    {
                        if (!CurrentAccessToken.Permissions.Contains(permission))
                        {
                            OnPermissionsRequested(false);
                            return;
                        }
                    }
                    OnPermissionsRequested(true);
                }
            }

            private static void OnHideUnity(bool isGameShown)
            {
                // Stops game time while the SDK hides the game and restores normal speed when the
                // game is shown again.
                Time.timeScale = isGameShown ? 1 : 0;
            }
        }
    }
