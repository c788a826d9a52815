/*
 * Wraps the Facebook SDK's share, app-request and Graph calls and turns each result into one of
 * this class's static events. Share defers until login when needed, keeping only the latest
 * pending request. Invites, item sends and asks go through FB.AppRequest, while GetItems and
 * DeleteItem read and remove the player's app requests, with RootFacebookObject doing the parsing.
 * Successful shares, invites and item requests are reported to RemoteCommunicationManager, and
 * item requests to BI as well.
 */
namespace Zaltarex.Social
{
    using Engagement;
    using Facebook.Unity;
    using Reporting;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public static class FacebookSocialActions
    {
        public static event Action<string> OnShareFailed;
        public static event Action OnShareCanceled;
        public static event Action<string> OnShareCompleted;

        public static event Action<string> OnInviteFailed;
        public static event Action OnInviteCanceled;
        public static event Action<string, IEnumerable<string>> OnInviteCompleted;

        public static event Action<List<DatumFB>> OnItemsReceived;
        public static event Action<string, bool> OnItemDeleted;

        class ShareData
        {
            public Uri link;
            public string title;
            public string postBody;
            public Uri pictureUrl;
        }

        /// <summary>
        /// Holds only the most recent share made while logged out; a second such call replaces the
        /// first.
        /// </summary>
        static ShareData delayedShareData;


        public static void Share(string link = "",
            string title = "",
            string postBody = "",
            string pictureURL = ""
            )
        {
            // new Uri throws for a non-empty string that is not a valid absolute URI, before any
            // login or share happens.
            ShareData shareRequest = new ShareData
            {
                link = string.IsNullOrEmpty(link) ? null : new System.Uri(link),
                title = title,
                postBody = postBody,
                pictureUrl = string.IsNullOrEmpty(pictureURL) ? null : new Uri(pictureURL)
            };

            if (!FacebookController.Instance.IsLoggedIn)
            {
                delayedShareData = shareRequest;
                // Removing first keeps DelayedShare subscribed at most once, however many shares
                // wait for login.
                FacebookController.OnLoggedIn -= DelayedShare;
                FacebookController.OnLoggedIn += DelayedShare;
                FacebookController.Instance.Login();
                return;
            }

            ActualShare(shareRequest);
        }

        static void DelayedShare()
        {
            // Unsubscribing first makes the pending share run once, on the first login event after
            // it was queued.
            FacebookController.OnLoggedIn -= DelayedShare;
            ActualShare(delayedShareData);
        }

        static void ActualShare(ShareData shareData)
        {
            FB.ShareLink(shareData.link, shareData.title, shareData.postBody, shareData.pictureUrl, ShareCallback);
        }

        public static void Invite(string message, bool inviteAppUsers, string title = "", string[] to = null, string data = "")
        {
            var filters = new List<object>();
            // Exactly one filter is sent, so a single dialog targets either existing app users or
            // non-users, not both.
            if (inviteAppUsers)
            {
                filters.Add("app_users");
            }
            else
            {
                filters.Add("app_non_users");
            }

            FB.AppRequest(
                message: message,
                to: to,
                filters: filters,
                excludeIds: null,
                maxRecipients: null,
                data: data.Clamp(255),
                title: title.Clamp(50),
                callback: InviteCallback
            );
        }
        /// <summary>
        /// A null result, a cancel, an error and a success each raise a different event, and only
        /// success reaches the engagement and remote event steps.
        /// </summary>
        static void ShareCallback(IShareResult result)
        {
            if (result == null)
            {
                if (OnShareFailed != null)
                {
                    OnShareFailed("null result");
                }
                return;
            }

            // Cancellation is checked before the error, so a cancelled result is reported as
            // cancelled even if it also carries an error text.
            if (result.Cancelled)
            {
                if (OnShareCanceled != null)
                {
                    OnShareCanceled();
                }
                return;
            }

            if (!string.IsNullOrEmpty(result.Error))
            {
                if (OnShareFailed != null)
                {
                    OnShareFailed(result.Error);
                }

                return;
            }

            // The engagement level is only raised, never lowered, so a higher level set elsewhere
            // survives a share.
            if (GameState.Instance.ShopEngagement < GameState.ShopEngagementType.Sharer)
            {
                GameState.Instance.ShopEngagement = GameState.ShopEngagementType.Sharer;
            }
            RemoteCommunicationManager.SendEvent("Facebook", "Share");
            if (OnShareCompleted != null)
            {
                OnShareCompleted(result.PostId);
            }
        }

        /// <summary>
        /// Follows ShareCallback's order: null and error raise OnInviteFailed, and a cancel raises
        /// OnInviteCanceled.
        /// </summary>
        static void InviteCallback(IAppRequestResult result)
        {
            if (result == null)
            {
                if (OnInviteFailed != null)
                {
                    OnInviteFailed("null result");
                }

                return;
            }
            if (result.Cancelled)
            {
                if (OnInviteCanceled != null)
                {
                    OnInviteCanceled();
                }

                return;
            }
            if (!string.IsNullOrEmpty(result.Error))
            {
                if (OnInviteFailed != null)
                {
                    OnInviteFailed(result.Error);
                }
                return;
            }
           
            // A result with no error but no request id raises no event at all, so neither
            // completion nor failure is reported.
            if (!string.IsNullOrEmpty(result.RequestID))
            {
                RemoteCommunicationManager.SendEvent("Facebook", "Invite");
                if (OnInviteCompleted != null)
                {
                    OnInviteCompleted(result.RequestID, result.To);
                }
            }
        }

        public static void SendItem(string[] recipients, string itemId, string title, string message, string itemData = "", Action<bool> OnFinish = null)
        {
            // This uses the SDK's own login flag, unlike GetItems and DeleteItem, which ask
            // FacebookController.
            if (!FB.IsLoggedIn)
            {
                return;
            }
            // No callback is passed when OnFinish is null, so in that case the BI event and the
            // remote event are never sent either.
            FB.AppRequest(
              message: message.Clamp(60),
              actionType: OGActionType.SEND,
              objectId: itemId,
              to: recipients,
              data: itemData.Clamp(255),
              title: title,
              callback: OnFinish == null ? default(FacebookDelegate<IAppRequestResult>) : (result) =>
              {
                  // Any result without an error text counts as success; the BI event records the
                  // item id, the message under the id key and the recipient count.
                  if (!string.IsNullOrEmpty(result.Error))
                  {
                      if (OnFinish != null)
                      {
                          OnFinish(false);
                      }
                  }
                  else
                  {
                      var evtData = BI.GetDataObject();
                      evtData["item"] = itemId.Clamp(50);
                      evtData["id"] = message.Clamp(20);
                      evtData["size"] = recipients.Length;
                      BI.Event("SentItem", evtData);
                      RemoteCommunicationManager.SendEvent("Facebook", "SendItem");

                      if (OnFinish != null)
                      {
                          OnFinish(true);
                      }
                  }
              }
            );
        }

        public static void AskItem(string[] recipients, string itemId, string title, string message, string itemData = "", Action<bool> OnFinish = null)
        {
            if (!FB.IsLoggedIn)
            {
                return;
            }

            // Same flow as SendItem with the ASKFOR action type; the analytics again depend on
            // OnFinish being non-null.
            FB.AppRequest(
              message: message.Clamp(60),
              actionType: OGActionType.ASKFOR,
              objectId: itemId,
              to: recipients,
              data: itemData.Clamp(255),
              title: title,
              callback: OnFinish == null ? default(FacebookDelegate<IAppRequestResult>) : (result) =>
              {
                  if (!string.IsNullOrEmpty(result.Error))
                  {
                      if (OnFinish != null)
                      {
                          OnFinish(false);
                      }
                  }
                  else
                  {

                      var evtData = BI.GetDataObject();
                      evtData["item"] = itemId.Clamp(50);
                      evtData["id"] = message.Clamp(20);
                      evtData["size"] = recipients.Length;
                      BI.Event("AskItem", evtData);
                      RemoteCommunicationManager.SendEvent("Facebook", "AskItem");
                  
                      if (OnFinish != null)
                      {
                          OnFinish(true);
                      }
                  }
              }
            );
        }

        public static void GetItems()
        {
            if (!FacebookController.Instance.IsLoggedIn)
            {
                return;
            }
            
            // The listed fields match what DatumFB reads besides id; the reply is parsed in
            // OnGetItemsResponse.
            FB.API("me/apprequests?fields=from,message,action_type,object", HttpMethod.GET, OnGetItemsResponse);
        }

        public static void DeleteItem(string id)
        {
            if (!FacebookController.Instance.IsLoggedIn)
            {
                return;
            }

            // The lambda carries id into the handler, which reports it back instead of reading it
            // from the Graph result.
            FB.API(id, HttpMethod.DELETE, (Facebook.Unity.IGraphResult result) =>
            {
                OnDeleteItemResponse(result, id);
            }, null);
        }


        static void OnDeleteItemResponse(IGraphResult result, string itemId)
        {
            bool success = true;
            // Either an error or a missing dictionary marks failure; OnItemDeleted is raised in
            // every case with the id passed to DeleteItem.
            if(result.Error!= null)
            {
                success = false;
            }

            var dict = result.ResultDictionary;
            if (dict == null)
            {
                success = false;
            }

            if(OnItemDeleted != null)
            {
                OnItemDeleted(itemId, success);
            }
        }

        static void OnGetItemsResponse(IGraphResult result)
        {
            System.Collections.Generic.List<DatumFB> items = new System.Collections.Generic.List<DatumFB>();
            bool isValid = true;
            if (result.Error != null)
            {
                isValid = false;
            }

            var dict = result.ResultDictionary;
            if (dict == null)
            {
                isValid = false;
            }
            if (isValid)
            {
                try {
                    // The constructor parses every entry before the loop runs, so a throw on any
                    // entry leaves items empty rather than partly filled.
                    RootFacebookObject root = new RootFacebookObject(dict);

                    for (int i = 0; i < root.data.Count; i++)
                    {
                        DatumFB datum = root.data[i];
                        items.Add(datum);
                    }
                }
                catch(System.Exception e)
                {
                    BI.Error("GetItems",e);
                    isValid = false;
                }
            }

            // The event fires even after an error, with an empty list, so a failed fetch looks the
            // same to subscribers as one with no requests.
            if(OnItemsReceived != null)
            {
                OnItemsReceived(items);
            }
        }
    }
}
