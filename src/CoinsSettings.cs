/*
 * Holds coin reward amounts for each game mode, set in the inspector. Awake indexes them by mode,
 * and SelectGameMode then exposes the chosen mode's entry through the static parameters field.
 */
using GameStateNamespace;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinsSettings : MonoBehaviour {
	[Serializable]
	public class GameModeSettings {
		public GameState.GameMode gameMode;
		public int blobJoined;
		public int blobSaved;
		public int monsterKilled;
		public int streak5;
		public int streak4;
		public int streak3;
	}

	static Dictionary<GameState.GameMode, GameModeSettings> settings = new Dictionary<GameState.GameMode, GameModeSettings>();
	public GameModeSettings[] _settings;
	public static GameModeSettings parameters;


	public static void SelectGameMode(GameState.GameMode gameMode) {
		parameters = settings[gameMode];
	}

	void Awake() {
		foreach (var setting in _settings) {
			settings[setting.gameMode] = setting;
		}
		// The array is released once indexed; the dictionary keeps the entries.
		_settings = null;
	}
}
