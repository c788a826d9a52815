/*
 * Coins item category built on the shared grouped-items base, where every item in a group shares
 * that group's single price. GetPrice finds an item's group by Id. The random-unlock price comes
 * from a per-panel array indexed by the current panel. GetText adds indices 2 and 3 and passes all
 * others to the base.
 */
using System;
using UnityEngine;
using Zaltarex;
using Zaltarex.Utils;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Setup/Coins Items Category Model")]
    public class CoinsItemsCategoryModel : ItemsCategoryModelBase<CoinsItemsCategoryModel.CoinsItemsGroup>
    {
        [Serializable]
        public class CoinsItemsGroup : ItemsGroup
        {
            public int price;
        }

        [SerializeField]
        int[] randomItemPricesPerPanel;
        public int[] RandomItemPricesPerPanel { get { return randomItemPricesPerPanel; } }

        public override ItemCategory Category { get { return ItemCategory.Coins; } }

        /// <summary>
        /// A panel index past the array end clamps to the last entry; with prices [100, 200, 300],
        /// index 1 gives 200 and index 5 gives 300. The array needs at least one entry.
        /// </summary>
        public int UnlockRandomItemPrice
        {
            get
            {
                var currentPanel = ServiceLocator.Get<CurrentItemsPanelModel>();
                if (currentPanel.Index >= randomItemPricesPerPanel.Length)
                    return randomItemPricesPerPanel[randomItemPricesPerPanel.Length - 1];
                return randomItemPricesPerPanel[currentPanel.Index];
            }
        }

        /// <summary>
        /// Returns the price of the first group containing the Id, or -1 when no group contains it.
        /// </summary>
        public int GetPrice(string itemId)
        {
            foreach (var group in itemsGroups)
            {
                foreach (var item in group.items)
                    if ((item as IItemModel).Id == itemId)
                        return group.price;
            }
            return -1;
        }


        /// <summary>
        /// Index 2 is the selected item's price and index 3 the random-unlock price.
        /// </summary>
        public override string GetText(int index = 0)
        {
            switch (index)
            {
                case 2:
                    var selectedItem = ServiceLocator.Get<SelectedItemModel>();
                    return GetPrice(selectedItem.Id).ToString();
                case 3:
                    return UnlockRandomItemPrice.ToString();
                default:
                    return base.GetText(index);
            }
        }
    }
}
