/*
 * Decides when to show the in-game popup that asks the player to turn on notifications, and turns
 * the player's acceptance into the native permission prompt. On game awake it subscribes to the
 * global hub. When a root UI is hidden, it finds the configured placement tied to that popup and
 * tries to show the request on the next update. A placement is skipped while notifications are not
 * disabled or once the game state has recorded it. While a blocking popup or menu is open, the
 * placement is parked and retried when the UI manager reports a popup hidden or a move-out
 * finished. A RequestAllowNotificationsMessage clears the disabled flag and opens the native
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zaltarex.Engagement;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;

namespace Zaltarex
{
    [CreateAssetMenu(menuName = "Setup/Notifications Permission Controller", fileName = "NotificationsPermissionController")]
    public class NotificationsPermissionController : ZaltarexScriptableObject, IMessageHandler
    {
        /// <summary>
        /// Links a placement to the popup whose closing triggers it and to the text model shown in
        /// the request popup.
        /// </summary>
        [System.Serializable]
        public class NotificationsRequestSettings
        {
            public GameState.NotificationsRequestPlacement placement;
            [EnumBasedString(typeof(UI.Menu))]
            public string closedPopup;
            [ImplementsAllInterfaces(typeof(ITextModel))]
            public ScriptableObject requestText;
        }

        /// <summary>
        /// Menus and popups during which the request must wait; both the open popup list and the
        /// current menu are checked against them.
        /// </summary>
        [EnumBasedString(typeof(UI.Menu))]
        [SerializeField] private string[] unallowedPopups;
        [SerializeField] private List<NotificationsRequestSettings> notificationsRequestsSettings;
        /// <summary>
        /// Only one deferred placement is kept, so a second deferral overwrites the first before
        /// any retry runs.
        /// </summary>
        private GameState.NotificationsRequestPlacement pendingNotificationRequestPlacement;

        public override void OnGameAwake()
        {
            base.OnGameAwake();
            GlobalMessagesHub.Instance.Subscribe<RootUIHiddenMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<RequestAllowNotificationsMessage>(this);
        }

        public void OnMessage<T>(T message) where T : class
        {
            var type = message.GetType();
            if (type == typeof(RootUIHiddenMessage))
            {
                OnPopupHidden((message as RootUIHiddenMessage).UIName);
            }
            else if (type == typeof(RequestAllowNotificationsMessage))
            {
                AllowNotifications();
            }
        }

        /// <summary>
        /// Only the first settings entry whose closedPopup matches is used, and the show is queued
        /// with ExecuteOnUpdate instead of running inside the hidden-message dispatch.
        /// </summary>
        private void OnPopupHidden(string popup)
        {
            foreach (var requestSettings in notificationsRequestsSettings)
            {
                if (requestSettings.closedPopup == popup)
                {
                    GameController.Instance.ExecuteOnUpdate(() => ShowNotificationsPermissionRequest(requestSettings.placement));
                    break;
                }
            }
        }

        /// <summary>
        /// The hidden popup's name is ignored, so any hide or move-out retries the stored
        /// placement. The retry defers again if another blocking UI is still open.
        /// </summary>
        private void OnUnallowedPopupHidden(string popup)
        {
            ShowNotificationsPermissionRequest(pendingNotificationRequestPlacement);
        }

        public void ShowNotificationsPermissionRequest(GameState.NotificationsRequestPlacement placement)
        {
            // Detaching both retry handlers first makes each deferral fire at most once and stops
            // repeated calls from stacking subscriptions.
            UIManager.OnAfterPopupHidden -= OnUnallowedPopupHidden;
            UIManager.OnMoveOutOverEvent -= OnUnallowedPopupHidden;
            if (!GameState.Instance.IsNotificationsDisabled)
                return;
            // A placement already in the recorded list is never requested again.
            if (GameState.Instance.NotificationsPermissionRequests.Contains(placement))
                return;
            if (IsShowingUnallowedPopup())
            {
                pendingNotificationRequestPlacement = placement;
                UIManager.OnAfterPopupHidden += OnUnallowedPopupHidden;
                UIManager.OnMoveOutOverEvent += OnUnallowedPopupHidden;
                return;
            }
            // The placement is recorded before the popup is queued, so another call in the same
            // frame returns early at the Contains check.
            GameState.Instance.NotificationsPermissionRequests.Add(placement);
            // If no settings entry has this placement, the popup receives this initial text.
            var text = "";
            foreach (var settings in notificationsRequestsSettings)
            {
                if (settings.placement == placement)
                {
                    text = (settings.requestText as ITextModel).GetText();
                    break;
                }
            }
            // DrawIfNotificationsRequestPlacement reads the "placement" key in Init to choose
            // which parts of the popup to draw.
            var parameters = new Dictionary<string, string> { { "text", text }, { "placement", placement.ToString() } };
            GameController.Instance.ExecuteOnUpdate(() => UIManager.instance.ShowPopup(Menu.NotificationsPermissionRequestPopup.ToString(), parameters));
        }

        /// <summary>
        /// Clearing the flag first makes later ShowNotificationsPermissionRequest calls return at
        /// once, whatever the player answers in the native dialog.
        /// </summary>
        private void AllowNotifications()
        {
            GameState.Instance.IsNotificationsDisabled = false;
            NotificationsPluginAdapter.ShowNativeNotificationsPermission();
        }

        /// <summary>
        /// Returns true as soon as any open popup, or else the current menu, appears in
        /// unallowedPopups.
        /// </summary>
        public bool IsShowingUnallowedPopup(string[] additionalPopupsToIgnore = null)
        {
            var popups = UIManager.instance.popups;
            foreach (string popup in popups)
            {
                if (unallowedPopups.Contains(popup))
                {
                    return true;
                }
            }
            var currentMenu = UIManager.instance.currentMenu;
            return unallowedPopups.Contains(currentMenu);
        }
    }
}
