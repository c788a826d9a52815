using System;

namespace Zaltarex
{
	/// <summary>The game's side of the leaderboards: posts the best score for them to publish.</summary>
	public class GameEngine
	{
		public static readonly GameEngine instance = new GameEngine();

		/// <summary>Raised with the best stage each time the score is posted; the leaderboards publish it.</summary>
		public static event Action<uint> OnScorePosted;

		public void PostScore()
		{
			if (OnScorePosted != null)
			{
				OnScorePosted(GameState.Instance.MaxStage);
			}
		}
	}
}
