/*
 * Conditional menu button whose condition is that GameState marks this as the first visit today.
 */
using Zaltarex.UI;
using Zaltarex.Engagement;

namespace Zaltarex.Engagement.UI
{
    public class DailyRewardConditionalMenuButton : ConditionalMenuButton
    {
        protected override bool Condition()
        {
            return GameState.Instance.FirstVisitToday;
        }
    }
}
