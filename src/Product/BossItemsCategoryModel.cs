/*
 * Presents a serialized array of boss models as an item category in which each item is the one
 * earned by passing that boss. Count and index lookups map directly onto the boss array. GetText
 * supplies UI strings by index: the unlocked item count, the total count, or the name of the boss
 * whose earned item is currently selected.
 */
using UnityEngine;
using Product.Gameplay.Entities;
using Zaltarex;
using Zaltarex.UI;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Setup/Boss Items Category Model")]
    public class BossItemsCategoryModel : ScriptableObject, IItemsCategoryModel, ITextModel
    {
        [SerializeField]
        BossMonsterModel[] bossModels;

        public ItemCategory Category { get { return ItemCategory.Boss; } }

        public int GetItemsCount()
        {
            return bossModels.Length;
        }

        /// <summary>
        /// No bounds check is made here, so an index outside the boss array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public IItemModel GetItemAt(int index)
        {
            var boss = bossModels[index];
            return boss.ItemEarnedByPassingBoss;
        }

        /// <summary>
        /// Linear search that matches on the earned item's Id rather than on the boss itself; it
        /// returns null when no boss's item matches.
        /// </summary>
        BossMonsterModel GetBoss(string itemId)
        {
            foreach(var boss in bossModels)
            {
                if (boss.ItemEarnedByPassingBoss.Id == itemId)
                    return boss;
            }

            return null;
        }

        /// <summary>
        /// Counts the bosses whose earned item is unlocked; with two unlocked out of five this
        /// yields 2.
        /// </summary>
        protected int GetUnlockedItemsCount()
        {
            int count = 0;
            foreach(var boss in bossModels)
            {
                if (boss.ItemEarnedByPassingBoss.IsUnlocked) count++;
            }
            return count;
        }

        /// <summary>
        /// Index 0 gives the unlocked count, 1 the total count, and 2 the boss name for the
        /// selected item; index 2 with no matching boss, and any other index, returns an empty
        /// string.
        /// </summary>
        public string GetText(int index = 0)
        {
            switch (index)
            {
                case 0:
                    return GetUnlockedItemsCount().ToString();
                case 1:
                    return GetItemsCount().ToString();
                case 2:
                    var selectedItem = ServiceLocator.Get<SelectedItemModel>();
                    var boss = GetBoss(selectedItem.Id);
                    if (boss != null)
                        return boss.Name;
                    break;
            }

            return string.Empty;
        }
    }
}
