/*
 * Computes the reward for each day of a repeating daily-visit cycle and hands it out through
 * static wrappers that forward to the one instance stored in Awake. Awake copies the cycle length
 * into a static field and turns the item chances of the mini and grand reward arrays into
 * cumulative thresholds. It may also trigger reward selection on the first visit of a new version.
 * A day's reward comes from the item lookup when that returns a reward, and otherwise from the
 * coin table, which is extended past its end by an arithmetic progression. Derived classes decide
 * how the reward is granted and whether an item counts as owned.
 */
using System.Linq;
using UnityEngine;
using Zaltarex.Advertising;
using Zaltarex.Config;
using Zaltarex.Reporting;
using Zaltarex.UI;
using Zaltarex.Utils;
using Random = UnityEngine.Random;

namespace Zaltarex.Engagement
{
    public abstract class DailyChallenge : MonoBehaviour
    {
        /// <summary>
        /// Holds the most recently awakened instance; every static wrapper dereferences it, so they
        /// need an Awake to have run first.
        /// </summary>
        private static DailyChallenge instance;
        [Tooltip("Number of days the cycle lasts (change the GUI appropriately!)")]
        public int _daysInCycle;
        [System.Serializable]
        public class RewardBase
        {
            public Sprite rewardImage;
        }

        [System.Serializable]
        public class CoinReward : RewardBase
        {
            public int coinValue;
        }
    
        [System.Serializable]
        public class ItemReward : RewardBase
        {
            [Tooltip("This is the comZaltarexGame")]
            public string item;

            [Tooltip("Chance will be normalized")]
            [Range(0f, 1f)]
            public float itemChance;
            private float percentChance;

            [Tooltip("Name that appears under the item")]
            public string itemDescription;
        }

        [System.Serializable]
        public class DefaultCoinConfig
        {
            [Tooltip("Between last configured day and first default day")]
            public int initialAddition;
        
            [Tooltip("Increment for every additional default day")]
            public int increment;
        
            public Sprite defaultImage;
        }

        /// <summary>
        /// Static copy of _daysInCycle made in Awake, so GetDayInCycle can work without an
        /// instance; it stays zero until then.
        /// </summary>
        public static int daysInCycle;

        [Tooltip("Days the mini reward can appear on (zero based)")]
        public int[] miniRewardDays;
        
        public DefaultCoinConfig defaultCoinConfig;
        public CoinReward[] dailyCoinValue;

        public ItemReward[] miniRewards;

        public ItemReward[] grandRewards;
        
        protected abstract void _GrantDailyReward();
        protected abstract bool IsRewardOwned(ItemReward reward);

        protected void Awake()
        {
            instance = this;
            daysInCycle = _daysInCycle;
            
            // After these calls itemChance holds cumulative thresholds rather than raw weights,
            // and ChooseReward relies on that form.
            NormalizeChance(miniRewards);
            NormalizeChance(grandRewards);
            
            if (GameState.Instance.NewVersion && GameState.Instance.ConsecutiveDailyVisits <= 1)
            {
                _ChooseRewards();
            }
        }

        public static void ChooseRewards()
        {
            instance._ChooseRewards();
        }

        private void _ChooseRewards()
        {
        }
        
        public static int GetDayInCycle(int consecutiveDay)
        {
            // Maps a 1-based visit count onto 1..daysInCycle; with daysInCycle 7, visit 8 gives (7
            // mod 7) + 1 = 1 and visit 7 gives 7.
            return (consecutiveDay - 1).Mod(daysInCycle) + 1;
        }
        
        public static int GetCurrentDayInCycle()
        {
            return GetDayInCycle((int) GameState.Instance.ConsecutiveDailyVisits);
        }
        
        public static RewardBase GetReward(int day, bool dayInFuture)
        {
            return instance._GetReward(day, dayInFuture);
        }

        private RewardBase _GetReward(int day, bool dayInFuture)
        {
            // The item lookup is tried first; when it returns null the coin reward for the same
            // day is used.
            return GetItemReward(day, dayInFuture) ?? GetCoinReward(day);
        }

        public static void GrantDailyReward()
        {
            instance._GrantDailyReward();
        }

        protected RewardBase GetTodaysReward()
        {
            // Passes the raw consecutive visit count, not the day within the cycle, so the coin
            // table is indexed by total streak length.
            return _GetReward((int) GameState.Instance.ConsecutiveDailyVisits, true);
        }

        private void NormalizeChance(ItemReward[] rewards)
        {
            // Converts weights to running totals; for example, weights 2, 1 and 1 (sum 4) become
            // 0.5, 0.75 and 1.0.
            var sum = rewards.Sum(reward => reward.itemChance);
            var previous = 0f;
            foreach (var reward in rewards)
            {
                reward.itemChance = previous + reward.itemChance / sum;
                previous = reward.itemChance;
            }
        }

        private int ChooseReward(ItemReward[] rewards, int startIndex = 0)
        {
            // The first entry whose cumulative threshold is at least rand wins. Because thresholds
            // only rise, skipping an owned entry falls through to the next unowned one. The method
            // returns -1 when every remaining candidate is owned.
            var rand = Random.value;

            for (var i = startIndex; i < rewards.Length; i++)
            {
                var reward = rewards[i];
                if (rand <= reward.itemChance)
                {
                    if (IsRewardOwned(reward))
                    {
                        continue;
                    }
                    return i;
                }
            }

            return -1;
        }

        private RewardBase GetCoinReward(int day)
        {
            CoinReward reward = null;
            
            // dailyCoinValue is indexed by 1-based day, so day 1 reads element 0.
            var lastConfiguredDay = dailyCoinValue.Length;
            if (day <= lastConfiguredDay)
            {
                reward = dailyCoinValue[day - 1];
            }
            else
            {
                // Days beyond the table get a fresh reward object on every call, built from the
                // last configured value plus the default progression.
                reward = new CoinReward {coinValue = 0};
                if (lastConfiguredDay > 0)
                {
                    reward.coinValue = dailyCoinValue[lastConfiguredDay - 1].coinValue;
                }
                
                // Example: a 5-day table ending at 100, with initialAddition 20 and increment 10,
                // gives 120 on day 6 and 100 + 20 + 10*2 = 140 on day 8.
                reward.coinValue += defaultCoinConfig.initialAddition + defaultCoinConfig.increment * (day - lastConfiguredDay - 1);
                reward.rewardImage = defaultCoinConfig.defaultImage;
            }

            return reward;
        }

        private RewardBase GetItemReward(int day, bool dayInFuture)
        {
            return null;
        }
    }
}
