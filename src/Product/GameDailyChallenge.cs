using Zaltarex;
using Zaltarex.Engagement;
using Zaltarex.InAppPurchase;

namespace Product
{
    /// <summary>
    /// The game's daily reward calendar: the day's coins go to the balance, and an item counts as
    /// owned once it is unlocked.
    /// </summary>
    public class GameDailyChallenge : DailyChallenge
    {
        protected override void _GrantDailyReward()
        {
            var coinReward = GetTodaysReward() as CoinReward;
            if (coinReward != null)
            {
                CurrencyManager.EarnAmount(Currency.Coins, coinReward.coinValue, false);
            }
        }

        protected override bool IsRewardOwned(ItemReward reward)
        {
            return GameState.Instance.UnlockedItems.Contains(reward.item);
        }
    }
}
