/*
 * Shows the player's XP level and refreshes it each time XpBar raises OnLevelUp while enabled.
 */
using UnityEngine;
using Zaltarex;

namespace Product.UI
{
	public class XpLevelText : Zaltarex.UI.StaticNumberText
	{
		protected override void OnEnable()
		{
			base.OnEnable();

			XpBar.OnLevelUp += RefreshValue;
		}

		protected void OnDisable()
		{
			// Unsubscribing keeps the static event from calling into a disabled text.
			XpBar.OnLevelUp -= RefreshValue;
		}

		public override int GetValue()
		{
			return (int)GameState.instance.XpLevel;
		}
	}
}
