/*
 * Displays the stored monsters-shot counter, cast to int, as a static number.
 */
using UnityEngine;

namespace Product.UI
{
	public class TotalMonstersShot : Zaltarex.UI.StaticNumberText
	{
		public override int GetValue()
		{
			return (int)Zaltarex.GameState.instance.MonstersShot;
		}
	}
}
