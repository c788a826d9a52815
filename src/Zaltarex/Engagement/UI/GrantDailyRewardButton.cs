/*
 * On click, grants the daily reward and then consumes it and saves the game state.
 */
using Zaltarex.Messages;
using Zaltarex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.Engagement.UI
{
	public class GrantDailyRewardButton : MonoBehaviour
	{
	    protected void Awake()
	    {
	        var button = GetComponent<Button>();
	        button.onClick.AddListener(OnClick);
	    }

	    protected void OnClick()
	    {
	        DailyChallenge.GrantDailyReward();
            // New rewards are chosen when the visit count is a multiple of daysInCycle. With a
            // cycle of 7, visits 7 and 14 trigger it.
            if ((GameState.Instance.ConsecutiveDailyVisits % DailyChallenge.daysInCycle) == 0) {
                DailyChallenge.ChooseRewards();
            }

	        // Consume the reward.
	        GameState.Instance.FirstVisitToday = false;
            GameStateManager.Save();
	    }
	}
}
