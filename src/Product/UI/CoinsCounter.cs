/*
 * Drives the animated counter toward the coin balance. When the flag is set, it also adds the
 * coins earned in the current game.
 */
using Zaltarex;
using Zaltarex.UI;

namespace Product.UI
{
	public class CoinsCounter : CounterText
	{
		public bool withCurrentGameCoins;
		
		protected override int GetTarget()
		{
			int target = (int) GameState.instance.Coins;
			// Example: with 300 saved and 40 earned in this game, the target is 340 when the flag
			// is set and 300 when it is not.
			if (withCurrentGameCoins)
			{
				target += GameImpl.instance.coinsEarnedInGame;
			}
			return target;
		}
	}
}
