/*
 * Holds the scoring values for each game mode. Awake copies the inspector array into a private
 * dictionary keyed by mode. SelectGameMode then points the static parameters field at the active
 * mode's values. Awake must run before SelectGameMode, and a mode with no entry makes the
 * dictionary indexer throw KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltarex;

namespace Product.Gameplay
{
	public class PointsSettings : MonoBehaviour
	{
		[System.Serializable]
		public class GameModeSettings
		{
			public GameState.GameMode gameMode;
			
			// Points
			public int scoreToJumpDifficulty;
			public int blobJoined;
			public int blobSaved;
			public int monsterKilled;
			public int armoredMonsterKilled;
			public int blobMonsterKilled;
			
			// Streaks
			public int streak3;
			public int streak4;
			public int streak5;
		}
		
		public GameModeSettings[] _settings;

		/// <summary>
		/// Stays null until SelectGameMode has been called once.
		/// </summary>
		public static GameModeSettings parameters;
		
		private static Dictionary<GameState.GameMode, GameModeSettings> settings = new Dictionary<GameState.GameMode, GameModeSettings>();
		
		public static void SelectGameMode(GameState.GameMode gameMode)
		{
			parameters = settings[gameMode];
		}
		
		protected void Awake()
		{
			// If two entries share a mode, the later one wins.
			foreach (GameModeSettings setting in _settings)
				settings[setting.gameMode] = setting;
			_settings = null;
		}
	}
}
