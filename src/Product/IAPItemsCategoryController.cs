/*
 * Grants items bought through in-app purchases. On game awake it subscribes and registers the
 * category's IAPs. When a purchase message arrives, it unlocks each locked item tied to that
 * purchase id. It selects the first newly unlocked item and plays the effect once, then saves.
 * Selected-item unlock requests are subscribed to but ignored in OnMessage.
 */
using System;
using UnityEngine;
using Zaltarex;
using Zaltarex.InAppPurchase;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Setup/IAP Items Category Controller", fileName = "IAPItemsCategoryController")]
    public class IAPItemsCategoryController : ZaltarexScriptableObject, IMessageHandler
    {
        [SerializeField]
        IAPItemsCategoryModel iapItemsCategoryModel;

        public override void OnGameAwake()
        {
            base.OnGameAwake();
            GlobalMessagesHub.Instance.Subscribe<RequestUnlockSelectedItemMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<IAPPurchasedMessage>(this);

            iapItemsCategoryModel.RegisterIAPs();
        }

        public void OnMessage<T>(T message) where T : class
        {
            Type msgType = message.GetType();
            if (msgType == typeof(IAPPurchasedMessage))
            {
                GrantIAPItems((message as IAPPurchasedMessage).Id);
            }
        }

        void GrantIAPItems(string iapId)
        {
            UnityEngine.Object[] iapItems = iapItemsCategoryModel.GetIapItems(iapId);

            // A null lookup returns at once, without saving.
            if (iapItems == null) return;

            // This flag limits the select and effect messages to the first item that was actually
            // locked; already-unlocked items are skipped.
            bool sendSelectMessage = false;
            foreach (var i in iapItems)
            {
                var item = i as IItemModel;
                if (!item.IsUnlocked)
                {
                    item.Unlock();

                    if (!sendSelectMessage)
                    {
                        sendSelectMessage = true;
                        GlobalMessagesHub.Instance.Dispatch(new RequestSelectItemMessage(item, iapItemsCategoryModel));
                        GlobalMessagesHub.Instance.Dispatch(RequestPlayUnlockedSpecificItemEffectMessage.instance);
                    }
                }
            }

            // The save runs whenever the lookup was non-null, even if every item was already
            // unlocked.
            GameStateManager.Save();
        }
    }
}
