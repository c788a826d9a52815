/*
 * Indexes per-game-mode values set in the inspector and exposes the chosen mode's entry through a
 * static field. Awake moves the array into a static dictionary, and SelectGameMode must run after
 * it to fill parameters.
 */
using System;
using System.Collections.Generic;
using Product.Gameplay;
using UnityEngine;
using Zaltarex;

namespace Product
{
    public class CoinsSettings : MonoBehaviour
    {
        [Serializable]
        public class GameModeSettings
        {
            public GameState.GameMode gameMode;
            public int blobJoined;
            public int blobSaved;
            public int monsterKilled;
            public int streak3;
            public int streak4;
            public int streak5;
        }

        public GameModeSettings[] _settings;

        public static GameModeSettings parameters;

        private static readonly Dictionary<GameState.GameMode, GameModeSettings> settings =
            new Dictionary<GameState.GameMode, GameModeSettings>();

        public static void SelectGameMode(GameState.GameMode gameMode)
        {
            // Throws KeyNotFoundException when no entry exists for the mode, including when this
            // runs before Awake.
            parameters = settings[gameMode];
        }

        protected void Awake()
        {
            foreach (var setting in _settings)
                settings[setting.gameMode] = setting;

            _settings = null;
        }
    }
}
