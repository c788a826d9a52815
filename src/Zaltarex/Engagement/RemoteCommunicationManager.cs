/*
 * Handles push message extras. OnMessageReceive drops empty payloads and payloads identical to the
 * last one. ProcessExtras then dispatches on the "action" value to a popup, the offerwall or the
 * overridable ProcessAction, reports a "Push" analytics event, remembers the payload and raises
 * OnExtrasReceived. When the offerwall is not ready yet, it subscribes to the Ads init events and
 * unsubscribes on either outcome. The event-sending, message and token methods have empty bodies
 * or return fixed values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Advertising;
using Zaltarex.Collections;
using Zaltarex.InAppPurchase;
using Zaltarex.Reporting;
using Zaltarex.UI;

namespace Zaltarex.Engagement
{
    public class RemoteCommunicationManager : MonoSingleton<RemoteCommunicationManager>
    {
        const string BALANCE_EVENT_PREFIX = "Balance";
        protected const string ACTION_POPUP = "popup";
        protected const string ACTION_OFFERWALL = "offerwall";
        protected const string KEY_ACTION = "action";
        protected const string KEY_ID = "id";
        protected const string KEY_POPUP = "popup";

        public static event Action<Dictionary<string, string>> OnExtrasReceived;

        public static void TrackCurrencyBalance(Currency currency)
        {
            // The event name is the prefix followed by the currency's string form, and the value
            // is its current balance.
            SendEvent(BALANCE_EVENT_PREFIX + currency, CurrencyManager.GetBalance(currency));
        }

        public static void SendEvent(string name, int value)
        {
        }

        public static void SendEvent(string name, uint value)
        {
        }

        public static void SendEvent(string name, float value)
        {
        }

        public static void SendEvent(string name, string value)
        {
        }

        public static void SendPurchaseEvent(string itemId, float price, int amount = 1)
        {  
        }

        public static void ShowMessage(string messageId)
        {
        }

        public static bool HasMessage(string messageId)
        {
            return false;
        }

        public string GetToken()
        {
            return null;
        }

        void OnMessageReceive(string messageType, Dictionary<string, string> data)
        {
            if (ShouldProcessExtras(data))
            {
                ProcessExtras(data);
            }
        }

        protected virtual void ProcessExtras(Dictionary<string, string> extras)
        {
            var action = extras.GetString(KEY_ACTION);
            
            // Payloads without an action skip analytics and dispatch, but are still cached and
            // passed to listeners.
            if (!string.IsNullOrEmpty(action))
            {
                var eventData = BI.GetDataObject();
                eventData[KEY_ACTION] = action;

                var pushSize = extras.Count;
                // The size counts every key in the payload, including action and id.
                eventData["size"] = pushSize;

                var pushId = extras.GetString(KEY_ID);
                if (!string.IsNullOrEmpty(pushId))
                {
                    eventData[KEY_ID] = pushId.Clamp(50);
                }

                switch (action)
                {
                    case ACTION_POPUP:
                        ShowPopup(extras, eventData);
                        break;
                    case ACTION_OFFERWALL:
                        ShowOfferwall();
                        break;
                    default:
                        ProcessAction(action, extras, eventData);
                        break;
                }

                // Sent after dispatch, so the handlers can add fields such as "menu" to the same
                // data object first.
                BI.Event("Push", eventData);
                Fabric.Crashlytics.Crashlytics.Log("Push");
            }

            // Cache the last extras, because of OneSignal bug will call OnNotificationOpened
            // A second time for the same notification
            // https://github.com/OneSignal/OneSignal-Unity-SDK/issues/52
            if (extras != null)
            {
                lastExtras = extras;
            }

            if (OnExtrasReceived != null)
            {
                // Listeners receive the same dictionary object that was just cached in lastExtras.
                OnExtrasReceived(extras);
            }
        }

        protected virtual void ProcessAction(string action, Dictionary<string, string> extras, Dictionary<string, object> eventData)
        {
            
        }

        static void ShowPopup(Dictionary<string, string> extras, Dictionary<string, object> eventData)
        {
            string popupToShow;
            extras.TryGetValue(KEY_POPUP, out popupToShow);
            // TryGetValue leaves null when the key is missing, so payloads without a popup name
            // are ignored.
            if (string.IsNullOrEmpty(popupToShow))
            {
                return;
            }

            eventData["menu"] = popupToShow;

            UIManager.EnqueuePushPopup(popupToShow, extras);
        }

        static void ShowOfferwall()
        {
            if (!Ads.CanShowOfferWall())
            {
                // Wait for it; a second request while waiting keeps a single subscription
                Ads.OnOfferWallInitSuccessEvent -= ActualShowOfferwall;
                Ads.OnOfferWallInitFailedEvent -= CantShowOfferwall;
                Ads.OnOfferWallInitSuccessEvent += ActualShowOfferwall;
                Ads.OnOfferWallInitFailedEvent += CantShowOfferwall;
            }
            else
            {
                ActualShowOfferwall();
            }
        }

        static void ActualShowOfferwall()
        {
            // When this runs from the init-success event, availability is checked again, and a
            // failure is routed to the failure handler.
            if (!Ads.CanShowOfferWall())
            {
                CantShowOfferwall();
                return;
            }

            // Both handlers are removed on either outcome, so a later init event does not open the
            // offerwall again.
            Ads.OnOfferWallInitSuccessEvent -= ActualShowOfferwall;
            Ads.OnOfferWallInitFailedEvent -= CantShowOfferwall;

            SendOfferwallSuccessEvent(true);
            Ads.ShowOfferWall();
            
        }

        static void CantShowOfferwall()
        {
            Ads.OnOfferWallInitSuccessEvent -= ActualShowOfferwall;
            Ads.OnOfferWallInitFailedEvent -= CantShowOfferwall;
            
            SendOfferwallSuccessEvent(false);
        }

        static void SendOfferwallSuccessEvent(bool success)
        {
            var eventData = BI.GetDataObject();
            
            eventData["success"] = success;
            
            BI.Event("PushOfferwall", eventData);
        }

        void TryProcessExtras()
        {
        }

        bool ShouldProcessExtras(Dictionary<string, string> extras)
        {
            // Null, empty, or content-identical repeat payloads are ignored.
            return extras != null && extras.Count > 0 && !IsOldExtras(extras);
        }

        bool IsOldExtras(Dictionary<string, string> extras)
        {
            // Compares by content: the same count and every key mapped to an equal string, in any
            // order. For example, {action: popup, id: 5} matches {id: 5, action: popup}.
            if (lastExtras == null)
            {
                return false;
            }

            if (lastExtras.Count != extras.Count)
            {
                return false;
            }

            foreach (var item in extras)
            {
                if (!lastExtras.ContainsKey(item.Key) || lastExtras[item.Key] != item.Value)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The last processed payload; null until the first one, so the first message is never
        /// treated as a repeat.
        /// </summary>
        Dictionary<string, string> lastExtras;
    }
}
