/*
 * Defines the messages used around the items catalogue. Parameterless messages expose one shared
 * static instance and have an asset-menu generator. Messages that carry an item use a generator
 * holding an Object restricted by attribute to IItemModel implementers and cast in New. The
 * select-item generator is a component instead of an asset and takes both the item and its
 * category from a pooled item model.
 */
using Product.UI;
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Product
{
    [CreateAssetMenu(
        menuName = "Hopeless/Messages/Current Panel Changed",
        fileName = "CurrentPanelChangedMessage")]
    public class CurrentPanelChangedMessageGenerator : MessageGeneratorNoParameters<CurrentPanelChangedMessage> { };

    /// <summary>
    /// Parameterless notice that the current items panel changed; dispatchers reuse the shared
    /// instance.
    /// </summary>
    public class CurrentPanelChangedMessage
    {
        public static readonly CurrentPanelChangedMessage instance = new CurrentPanelChangedMessage();
    }

    [CreateAssetMenu(
        menuName = "Hopeless/Messages/Failed To Unlock Selected Item",
        fileName = "FailedToUnlockSelectedItemMessage")]
    public class FailedToUnlockSelectedItemMessageGenerator : MessageGeneratorNoParameters<FailedToUnlockSelectedItemMessage> { };

    /// <summary>
    /// Parameterless notice that unlocking the selected item failed.
    /// </summary>
    public class FailedToUnlockSelectedItemMessage
    {
        public static readonly FailedToUnlockSelectedItemMessage instance = new FailedToUnlockSelectedItemMessage();
    }

    [CreateAssetMenu(
        menuName = "Hopeless/Messages/Gun Equipped",
        fileName = "GunEquippedMessage")]
    public class GunEquippedMessageGenerator : MessageGeneratorNoParameters<GunEquippedMessage> { };

    /// <summary>
    /// Parameterless notice that a gun was equipped.
    /// </summary>
    public class GunEquippedMessage
    {
        public static readonly GunEquippedMessage instance = new GunEquippedMessage();
    }

    [CreateAssetMenu(
        menuName = "Hopeless/Messages/Item Unlocked",
        fileName = "ItemUnlockedMessage")]
    public class ItemUnlockedMessageGenerator : MessageGeneratorBase<ItemUnlockedMessage>
    {
        /// <summary>
        /// The attribute limits what can be assigned here to IItemModel implementers; New casts
        /// with as, so any other object gives a null item.
        /// </summary>
        [ImplementsAllInterfaces(typeof(IItemModel))]
        [SerializeField]
        Object itemModel;

        public override object New()
        {
            return new ItemUnlockedMessage(itemModel as IItemModel);
        }
    }

    /// <summary>
    /// Carries the item that became unlocked.
    /// </summary>
    public class ItemUnlockedMessage
    {
        public IItemModel itemModel;
        public ItemUnlockedMessage(IItemModel itemModel)
        {
            this.itemModel = itemModel;
        }
    }

    [CreateAssetMenu(
        menuName = "Hopeless/Messages/Request Play Unlocked Item Effect",
        fileName = "RequestPlayUnlockedItemEffectMessage")]
    public class RequestPlayUnlockedItemEffectMessageGenerator : MessageGeneratorBase<RequestPlayUnlockedItemEffectMessage>
    {
        /// <summary>
        /// Like the unlocked-item generator, this field must implement IItemModel for New's cast to
        /// yield an item.
        /// </summary>
        [ImplementsAllInterfaces(typeof(IItemModel))]
        [SerializeField]
        Object itemModel;

        public override object New()
        {
            return new RequestPlayUnlockedItemEffectMessage(itemModel as IItemModel);
        }
    }

    /// <summary>
    /// Carries the item whose unlock effect should play; the coins controller sends it for both
    /// selected and random unlocks.
    /// </summary>
    public class RequestPlayUnlockedItemEffectMessage
    {
        public IItemModel itemModel;
        public RequestPlayUnlockedItemEffectMessage(IItemModel itemModel)
        {
            this.itemModel = itemModel;
        }
    }

    [CreateAssetMenu(
        menuName = "Hopeless/Messages/Request Play Unlocked Specific Item Effect",
        fileName = "RequestPlayUnlockedSpecificItemEffectMessage")]
    public class RequestPlayUnlockedSpecificItemEffectMessageGenerator : MessageGeneratorNoParameters<RequestPlayUnlockedSpecificItemEffectMessage> { };

    /// <summary>
    /// Parameterless effect request; the IAP controller dispatches it once, right after selecting
    /// the first newly granted item.
    /// </summary>
    public class RequestPlayUnlockedSpecificItemEffectMessage
    {
        public static readonly RequestPlayUnlockedSpecificItemEffectMessage instance = new RequestPlayUnlockedSpecificItemEffectMessage();
    }

    /// <summary>
    /// A component generator, so it belongs to a scene object; New pairs the pooled item with that
    /// item's own CategoryModel.
    /// </summary>
    public class RequestSelectItemMessageGenerator : MessageGeneratorComponent<RequestSelectItemMessage>
    {
        [SerializeField]
        Product.UI.PoolableItemModel itemModel;

        public override object New()
        {
            return new RequestSelectItemMessage(itemModel, itemModel.CategoryModel);
        }
    }

    /// <summary>
    /// Carries an item together with its category so a receiver can select it; both purchase
    /// controllers send it after unlocking.
    /// </summary>
    public class RequestSelectItemMessage
    {
        public IItemModel itemModel;
        public IItemsCategoryModel categoryModel;
        public RequestSelectItemMessage(IItemModel itemModel, IItemsCategoryModel categoryModel)
        {
            this.itemModel = itemModel;
            this.categoryModel = categoryModel;
        }
    }

    [CreateAssetMenu(
        menuName = "Hopeless/Messages/Request Unlock Random Item",
        fileName = "RequestUnlockRandomItemMessage")]
    public class RequestUnlockRandomItemMessageGenerator : MessageGeneratorNoParameters<RequestUnlockRandomItemMessage> { };

    /// <summary>
    /// Handled by CoinsItemsCategoryController, which unlocks one random locked item on the current
    /// panel.
    /// </summary>
    public class RequestUnlockRandomItemMessage
    {
        public static readonly RequestUnlockRandomItemMessage instance = new RequestUnlockRandomItemMessage();
    }

    [CreateAssetMenu(
        menuName = "Hopeless/Messages/Request Unlock Selected Item",
        fileName = "RequestUnlockSelectedItemMessage")]
    public class RequestUnlockSelectedItemMessageGenerator : MessageGeneratorNoParameters<RequestUnlockSelectedItemMessage> { };

    /// <summary>
    /// Subscribed to by both the coins and IAP controllers; only the coins controller acts on it.
    /// </summary>
    public class RequestUnlockSelectedItemMessage
    {
        public static readonly RequestUnlockSelectedItemMessage instance = new RequestUnlockSelectedItemMessage();
    }

    [CreateAssetMenu(
        menuName = "Hopeless/Messages/Selected Item Updated Message",
        fileName = "SelectedItemUpdatedMessage")]
    public class SelectedItemUpdatedMessageGenerator : MessageGeneratorNoParameters<SelectedItemUpdatedMessage> { };

    /// <summary>
    /// Parameterless notice that the selected item changed.
    /// </summary>
    public class SelectedItemUpdatedMessage
    {
        public static readonly SelectedItemUpdatedMessage instance = new SelectedItemUpdatedMessage();
    }

    [CreateAssetMenu(
        menuName = "Hopeless/Messages/Watched Rv For Item",
        fileName = "WatchedRvForItemMessage")]
    public class WatchedRvForItemMessageGenerator : MessageGeneratorNoParameters<WatchedRvForItemMessage> { };

    /// <summary>
    /// Parameterless notice that a rewarded video was watched for an item.
    /// </summary>
    public class WatchedRvForItemMessage
    {
        public static readonly WatchedRvForItemMessage instance = new WatchedRvForItemMessage();
    }
}
