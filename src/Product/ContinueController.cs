/*
 * Runs the continue offer that can follow a player's loss, driven entirely by messages on the
 * global hub. A loss either opens the continue menu or requests game over. While the menu is open,
 * the controller listens for a timeout, a rewarded-video request, that video's success, a
 * continue-stage request and the menu being hidden; hiding the menu drops all of those
 * subscriptions. ContinueModel carries the shared state: the per-run ContinueUsed flag, the
 * minimum stage and the timer start. OnGameAwake must run first, because it fills the stage and
 * run model fields that the later handlers read.
 */
using Product.Advertising;
using Product.Gameplay;
using Product.Gameplay.Stages;
using Zaltarex;
using Zaltarex.Advertising;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.UI.Messages;
using UnityEngine;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Setup/Continue Controller")]
    public class ContinueController : ZaltarexScriptableObject, IMessageHandler
    {
        [SerializeField]
        private ContinueModel continueModel;

        private StageModel currentStageModel;
        private GameRunModel gameRunModel;

        public override void OnGameAwake()
        {
            base.OnGameAwake();

            // Only loss and game start are heard for the controller's whole life; the
            // menu-specific messages are added in ShowContinueMenu.
            GlobalMessagesHub.Instance.Subscribe<PlayerLostMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<GameStartedMessage>(this);
            currentStageModel = ServiceLocator.Get<StageModel>();
            gameRunModel = ServiceLocator.Get<GameRunModel>();
            continueModel.RegisterIAPs();
        }

        /// <summary>
        /// Matches on the exact runtime type, so a subclass of any listed message falls through and
        /// is ignored.
        /// </summary>
        public void OnMessage<T>(T message) where T : class
        {
            var messageType = message.GetType();

            if (messageType == typeof(PlayerLostMessage))
            {
                OnPlayerLost();
            }
            else if (messageType == typeof(ContinueTimeoutMessage))
            {
                OnContinueTimeout();
            }
            else if (messageType == typeof(RequestContinueRewardedVideoMessage))
            {
                OnRequestingContinueRV();
            }
            else if (messageType == typeof(RootUIHiddenMessage))
            {
                var uiHiddenMessage = message as RootUIHiddenMessage;
                // The hub reports any root UI being hidden; only the continue menu's name ends the
                // session.
                if (uiHiddenMessage.UIName == Menu.ContinueMenu.ToString())
                {
                    OnContinueMenuHidden();
                }
            }
            else if (messageType == typeof(GameStartedMessage))
            {
                // A new run re-arms the single continue.
                continueModel.ContinueUsed = false;
            }
            else if (messageType == typeof(ContinueRewardedVideoSuccessMessage))
            {
                // Unsubscribing first keeps a repeated success message from requesting a second
                // continue.
                GlobalMessagesHub.Instance.Unsubscribe<ContinueRewardedVideoSuccessMessage>(this);
                GlobalMessagesHub.Instance.Dispatch(RequestContinueStageMessage.instance);

                continueModel.ContinueUsed = true;
            }
            else if (messageType == typeof(RequestContinueStageMessage))
            {
                continueModel.ContinueUsed = true;
            }
        }

        private void OnPlayerLost()
        {
            // Offers a continue only if a rewarded video may be shown for the continue placement,
            // none was used this run, and the stage is at least the minimum. With the field
            // default of 3, a loss on stage 2 goes straight to game over, while stage 3 opens the
            // menu.
            if (GameAds.Instance.ShouldShowRewardedVideo(AdsConfig.RewardedVideoPlacement.Continue.ToString())
                && !continueModel.ContinueUsed
                && currentStageModel.StageNumber >= continueModel.MinStageToShowContinue)
            {
                ShowContinueMenu();
            }
            else
            {
                GlobalMessagesHub.Instance.Dispatch(RequestGameOverMessage.instance);
            }
        }

        private void OnRequestingContinueRV()
        {
            // Stops the timeout from ending the game while the video plays, and starts waiting for
            // its success.
            GlobalMessagesHub.Instance.Unsubscribe<ContinueTimeoutMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<ContinueRewardedVideoSuccessMessage>(this);
        }

        private void ShowContinueMenu()
        {
            // Pauses the run and stamps the timer start with Time.time, from which
            // ContinueModel.GetTimestamp derives the expiry.
            gameRunModel.IsGameRunning = false;
            UIManager.instance.ToggleMenu(Menu.ContinueMenu.ToString());
            continueModel.SetContinueTimerStartTime(Time.time);

            GlobalMessagesHub.Instance.Subscribe<RootUIHiddenMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<ContinueTimeoutMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<RequestContinueRewardedVideoMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<RequestContinueStageMessage>(this);
        }

        private void OnContinueMenuHidden()
        {
            GlobalMessagesHub.Instance.Unsubscribe<RootUIHiddenMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<ContinueRewardedVideoSuccessMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<ContinueTimeoutMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<RequestContinueRewardedVideoMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<RequestContinueStageMessage>(this);
        }

        private void OnContinueTimeout()
        {
            GlobalMessagesHub.Instance.Dispatch(RequestGameOverMessage.instance);
        }

        [ContextMenu("PlayerLost")]
        public void PlayerLost()
        {
            GlobalMessagesHub.Instance.Dispatch(PlayerLostMessage.instance);
        }
    }
}
