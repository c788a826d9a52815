/*
 * Handles coin purchases of items and coins earned from rewarded videos. On game awake it
 * subscribes to three messages and caches the selected-item and current-panel services, so
 * OnMessage and both CanUnlock checks need OnGameAwake to have run. Unlocking the selected item
 * requires a locked, affordable item in the coins category; then the price is spent, the purchase
 * is reported, the item is unlocked and equipped, and its effect is requested. A random unlock
 * spends the current panel's random price on one of that panel's locked items and then selects it.
 * A rewarded-video success requests the coins effect, credits the coins, saves and then announces
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex;
using Zaltarex.Advertising;
using Zaltarex.InAppPurchase;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Setup/Coins Items Category Controller", fileName = "CoinsItemsCategoryController")]
    public class CoinsItemsCategoryController : ZaltarexScriptableObject, IMessageHandler
    {
        [SerializeField]
        CoinsItemsCategoryModel coinsItemsCategoryModel;

        SelectedItemModel selectedItem;
        CurrentItemsPanelModel currentPanel;

        public override void OnGameAwake()
        {
            base.OnGameAwake();
            GlobalMessagesHub.Instance.Subscribe<RequestUnlockSelectedItemMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<RequestUnlockRandomItemMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<CoinsRewardedVideoSuccessMessage>(this);

            selectedItem = ServiceLocator.Get<SelectedItemModel>();
            currentPanel = ServiceLocator.Get<CurrentItemsPanelModel>();
        }

        public void OnMessage<T>(T message) where T : class
        {
            Type msgType = message.GetType();

            if (msgType == typeof(RequestUnlockSelectedItemMessage))
            {
                UnlockSelectedItemWithCoins();
            }
            else if (msgType == typeof(RequestUnlockRandomItemMessage))
            {
                UnlockRandomItem();
            }
            else if (msgType == typeof(CoinsRewardedVideoSuccessMessage))
            {
                // The type check above guarantees this cast succeeds.
                var coins = (message as CoinsRewardedVideoSuccessMessage).CoinsAmount;
                GlobalMessagesHub.Instance.Dispatch(new RequestPlayRVCoinsEffectMessage(coins));
                CurrencyManager.EarnAmount(Currency.Coins, coins);
                GameStateManager.Save();
                GlobalMessagesHub.Instance.Dispatch(GotCoinsFromRVMessage.instance);
            }
        }

        static bool CanUnlock(int price)
        {
            return price <= CurrencyManager.GetBalance(Currency.Coins);
        }

        public bool CanUnlockSelectedItem()
        {
            int price = coinsItemsCategoryModel.GetPrice(selectedItem.Id);
            return CanUnlock(price);
        }

        /// <summary>
        /// True only when the current panel has at least one locked item and the balance covers
        /// that panel's random-unlock price.
        /// </summary>
        public bool CanUnlockRandomItem()
        {
            bool anyLocked = false;
            foreach (var item in currentPanel.Items)
                if (!item.IsUnlocked)
                {
                    anyLocked = true;
                    break;
                }

            int price = coinsItemsCategoryModel.UnlockRandomItemPrice;
            return anyLocked && CanUnlock(price);
        }

        void UnlockSelectedItemWithCoins()
        {
            // IAPItemsCategoryController also subscribes to this request, so this check limits the
            // handler to coins-category items.
            if (selectedItem.ItemCategory.Category != ItemCategory.Coins) return;
            if (selectedItem.IsUnlocked) return;

            int price = coinsItemsCategoryModel.GetPrice(selectedItem.Id);
            if (!CanUnlockSelectedItem())
                return;

            // SpendAmount reports whether the coins were deducted; on false nothing is unlocked or
            // reported.
            if (!CurrencyManager.SpendAmount(Currency.Coins, price)) return;

            GameBI.ReportBoughtItem("Gun", selectedItem.Name, price, Currency.Coins);

            // Unlock comes before Equip, and the effect is requested only after both have run.
            selectedItem.Unlock();
            selectedItem.Equip();

            GlobalMessagesHub.Instance.Dispatch(new RequestPlayUnlockedItemEffectMessage(selectedItem));
        }

        void UnlockRandomItem()
        {
            // Gathers the locked items of the current panel; an empty list ends the request before
            // any price is read.
            var items = new List<IItemModel>();
            foreach (var item in currentPanel.Items)
                if (!item.IsUnlocked)
                    items.Add(item);

            if (items.Count == 0) return;

            int price = coinsItemsCategoryModel.UnlockRandomItemPrice;
            // Repeats the panel scan; with items already non-empty, this reduces to the
            // affordability check.
            if (!CanUnlockRandomItem()) return;
            if (!CurrencyManager.SpendAmount(Currency.Coins, price)) return;

            var chosen = RandomUtils.ChooseRandom(items, 0);

            GameBI.ReportBoughtItem("RandomGun", chosen.Name, price, Currency.Coins);
            // Unlike the selected-item path, the effect is requested here before Unlock runs.
            GlobalMessagesHub.Instance.Dispatch(new RequestPlayUnlockedItemEffectMessage(chosen));

            chosen.Unlock();

            // Passing the coins category model selects the newly unlocked item within this
            // category.
            GlobalMessagesHub.Instance.Dispatch(new RequestSelectItemMessage(chosen, coinsItemsCategoryModel));
        }
    }
}
