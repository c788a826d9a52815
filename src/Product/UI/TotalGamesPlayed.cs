/*
 * Displays the stored games count, already an int, as a static number.
 */
using UnityEngine;

namespace Product.UI
{
	public class TotalGamesPlayed : Zaltarex.UI.StaticNumberText
	{
		public override int GetValue()
		{
			return Zaltarex.GameState.instance.Games;
		}
	}
}
