/*
 * Runs the periodic coins gift. On game awake it gives the shared model a persisted timeout named
 * "coins_gift" and subscribes to collect requests and to the UTC-time message. A collect does
 * nothing while the timeout ticks. Otherwise it picks a random amount, asks the UI to play the
 * effect, restarts the timeout for the configured interval and announces the state change. Coins
 * are credited and the game saved after a delay. A local reminder for the timeout's end is
 * rescheduled after each collect, on the first UTC-time message and on each resume.
 */
using System;
using Zaltarex;
using Zaltarex.Messages;
using UnityEngine;
using Zaltarex.Utils;
using Zaltarex.UI;
using Zaltarex.Engagement;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Setup/Coins Gift Controller")]
    public class CoinsGiftController : ZaltarexScriptableObject, IMessageHandler
    {
        [SerializeField]
        CoinsGiftModel coinsGiftModel;

        [Header("Notification")]
        [ImplementsAllInterfaces(typeof(ITextModel))]
        [SerializeField]
        ScriptableObject newGiftNotificationText;

        public override void OnGameAwake()
        {
            base.OnGameAwake();
            // The model's Timeout is null until this runs, so CoinsGiftModel.IsGiftAvailable and
            // GetTimeInSeconds rely on OnGameAwake having happened first.
            coinsGiftModel.Timeout = new TimeoutInState("coins_gift");
            GlobalMessagesHub.Instance.Subscribe<RequestCollectCoinsGiftMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<GotUTCTimeMessage>(this);
        }

        public override void OnApplicationPause(bool isPaused)
        {
            base.OnApplicationPause(isPaused);
            // Only on resume is the reminder refreshed, and that work is deferred to the next
            // update through ExecuteOnUpdate rather than run inside the pause callback.
            if (!isPaused)
                GameController.Instance.ExecuteOnUpdate(() =>
                {
                    ScriptableSingleton<NotificationsManager>.Instance.CancelNotification(NotificationsConfig.DAILY_GIFT_AVAILABLE_ID);
                    ScheduleNotification();
                });
        }

        public void OnMessage<T>(T message) where T : class
        {
            Type msgType = message.GetType();
            if (msgType == typeof(RequestCollectCoinsGiftMessage))
            {
                CollectCoinsGift();
            }
            else if (msgType == typeof(GotUTCTimeMessage))
            {
                // Unsubscribing here means only the first GotUTCTimeMessage schedules a reminder;
                // later ones are not received by this handler.
                GlobalMessagesHub.Instance.Unsubscribe<GotUTCTimeMessage>(this);
                ScheduleNotification();
            }
        }

        private void CollectCoinsGift()
        {
            if (!coinsGiftModel.IsGiftAvailable) return;

            // The random amount is captured once and shared by the effect message and the delayed
            // credit, so both show the same number.
            int coins = RandomUtils.Range(coinsGiftModel.GiftCoinsRange);

            GlobalMessagesHub.Instance.Dispatch(new RequestPlayCoinsGiftEffectMessage(coins));

            // The timeout is restarted before the state-change message so that listeners reading
            // IsGiftAvailable already see the gift as taken.
            coinsGiftModel.Timeout.SetSecondsToTimeout(coinsGiftModel.GiftSecondsInterval);
            GlobalMessagesHub.Instance.Dispatch(CoinsGiftStateChangedMessage.instance);

            // Delay currency transaction to allow the effect to start
            CoroutineUtils.DelaySeconds(GameController.Instance, () =>
            {
                Zaltarex.InAppPurchase.CurrencyManager.EarnAmount(Currency.Coins, coins, true);
                GameStateManager.Save();
            }, coinsGiftModel.ActualEarnCoinsDelay);

            // Runs after the timeout restart, so the reminder uses the new EndTime and not the old
            // one.
            ScheduleNotification();
        }

        private void ScheduleNotification()
        {
            // The notification id is shared with the resume handler; cancelling first keeps at
            // most one reminder pending.
            ScriptableSingleton<NotificationsManager>.Instance.CancelNotification(NotificationsConfig.DAILY_GIFT_AVAILABLE_ID);
            // With the timeout not ticking, the gift is already available and the cancelled
            // reminder is left unscheduled.
            if (!coinsGiftModel.Timeout.IsTicking()) return;
            ScriptableSingleton<NotificationsManager>.Instance.ScheduleNotificationAt(
                NotificationsConfig.DAILY_GIFT_AVAILABLE_ID,
                (int)coinsGiftModel.Timeout.EndTime,
                NotificationsConfig.DEFAULT_TITLE,
                (newGiftNotificationText as ITextModel).GetText(0),
                string.Empty,
                false,
                false
                );
        }
    }
}
