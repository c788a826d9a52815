/*
 * Chooses what happens when the player starts a game. A missing last mode falls back to Normal.
 * For each mode, the first two starts show that mode's tutorial popup. Players with at least 2
 * games or 500 coins get the boosters popup. Everyone else starts straight into a game.
 */
using Zaltarex;
using Zaltarex.Gameplay.UI;
using Zaltarex.UI;

namespace Product
{
	public class HopelessGameStarter : GameStarter
	{
		protected override void ActualStartGame()
		{
			GameState.GameMode gameMode = GameState.instance.LastGameMode;

			if (gameMode == GameState.GameMode.None)
				gameMode = GameState.GameMode.Normal;

			// Example: the counter goes from 0 to 1 on the first start and from 1 to 2 on the
			// second, and both times the tutorial shows. From the third start onward it is
			// skipped. This branch shows the popup instead of starting the game.
			if (GameState.TimesShownTutorial[gameMode] < 2)
			{
				GameState.TimesShownTutorial[gameMode]++;
			
				// Modes other than Survival and Parasite use the generic tutorial popup.
				Menu menu = Menu.TutorialPopup;
				switch (gameMode)
				{
					case GameState.GameMode.Survival:
						menu = Menu.SurvivalTutorialPopup;
						break;
				
					case GameState.GameMode.Parasite:
						menu = Menu.ParasiteTutorialPopup;
						break;
				}

				UIManager.instance.ShowPopup(menu);
			}
			else if (GameState.instance.Games >= 2 || GameState.instance.Coins >= 500)
			{
				// The shared initialized flag makes SelectOfferedBoosters run only the first time
				// this branch is reached, so later starts keep the same offered boosters.
				if (!GameStarter.initialized)
				{
					GameStarter.initialized = true;

					// Select boosters only once
					Boosters.SelectOfferedBoosters();
				}
				UIManager.instance.ShowPopup(Menu.BoostersPopup);
			}
			else
				GameImpl.instance.StartNewGame();
		}
	}
}
