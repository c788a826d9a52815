/*
 * Tracks a difficulty level for the selected game mode and turns it into spawn timeouts and
 * monster chances. Awake indexes the per-mode settings. SelectGameMode then picks one and resets
 * the shared static DifficultyLevel, which reads those settings and the current blob count on each
 * query. The game drives progress through IncreaseLevel, ReduceLevel and the wave methods. Levels
 * rise until maximum difficulty starts a wave, and the next increase ends the wave and jumps the
 * level to a target that grows by a fixed step each wave.
 */
using System;
using System.Collections.Generic;
using Product.Gameplay;
using UnityEngine;
using Zaltarex;

namespace Product
{
    public class DifficultySettings : MonoBehaviour
    {
        private static DifficultySettings instance;

        [Serializable]
        public class WeaponChance
        {
            public GameState.Weapon weapon;
            public float chance;
        }

        [Serializable]
        public class Range
        {
            public float min;
            public float max;

            public float Random()
            {
                return UnityEngine.Random.Range(min, max);
            }
        }

        [Serializable]
        public class Chance
        {
            public float baseChance;
            public Range allowedRange;
            public float incPerDifficultyLevel;
            public float incPerBlob;

            private float _GetChance(int level, int blobs)
            {
                // Unclamped linear chance; base 0.1, 0.05 per level and 0.01 per blob at level 2
                // with 3 blobs gives 0.1 + 0.1 + 0.03 = 0.23.
                return baseChance + incPerDifficultyLevel * level + incPerBlob * blobs;
            }

            public float GetChance(int level, int blobs)
            {
                // Clamped into allowedRange, so the 0.23 above becomes 0.2 when the max is 0.2.
                return Mathf.Clamp(_GetChance(level, blobs), allowedRange.min, allowedRange.max);
            }

            public bool IsAtMax(int level, int blobs)
            {
                // Compares the unclamped value, so it stays true for every higher level or blob
                // count once the cap is reached.
                return _GetChance(level, blobs) >= allowedRange.max;
            }
        }

        /// <summary>
        /// Single shared progress state; its queries read gameModeDifficulty, so SelectGameMode
        /// must run before any of them.
        /// </summary>
        public static DifficultyLevel difficultyLevel = new DifficultyLevel();

        [Serializable]
        public class DifficultyLevel
        {
            public float difficultyDuration;
            public int levelAfterWave;
            public int level;
            public int wavesStarted;
            public bool isInWave;

            /// <summary>
            /// UpdateSpawnTimeoutRange overwrites and returns this same object on every call.
            /// </summary>
            private Range spawnTimeout = new Range();
            
            public float GetDuration()
            {
                return difficultyDuration;
            }

            Range UpdateSpawnTimeoutRange()
            {
                var blobs = Mathf.Max(1, Gameplay.ShootingBlobs.instance.Count);
                float shadowTimeoutDecrease = gameModeDifficulty.spawnDecreasePerDifficultyLevel * level +
                                              gameModeDifficulty.spawnDecreasePerBlob * blobs;

                float minTimeout = gameModeDifficulty.minSpawnShadowTimeout;
                if (isInWave)
                    minTimeout = gameModeDifficulty.minSpawnShadowTimeoutInWave;

                // Both bounds shrink by the same decrease. Min is floored at the timeout limit,
                // and max is kept no lower than min. With base 2 to 4, a decrease of 0.8 and a
                // limit of 0.5, the range is 1.2 to 3.2; with a decrease of 3.8 it collapses to
                // 0.5 to 0.5.
                spawnTimeout.min = Mathf.Max(minTimeout, gameModeDifficulty.baseSpawnShadow.min - shadowTimeoutDecrease);
                spawnTimeout.max =
                    Mathf.Max(spawnTimeout.min, gameModeDifficulty.baseSpawnShadow.max - shadowTimeoutDecrease);
                return spawnTimeout;
            }

            public float GetSpawnTimeout()
            {
                return UpdateSpawnTimeoutRange().Random();
            }

            public float GetMonsterChance()
            {
                if (isInWave)
                    return gameModeDifficulty.monsterChanceInWave;

                var blobs = Mathf.Max(1, Gameplay.ShootingBlobs.instance.Count);
                return gameModeDifficulty.monsterChance.GetChance(level, blobs);
            }

            public float GetArmoredMonsterChance()
            {
                var blobs = Mathf.Max(1, Gameplay.ShootingBlobs.instance.Count);
                return gameModeDifficulty.armoredMonsterChance.GetChance(level, blobs);
            }

            public float GetParasiteMonsterChance()
            {
                var blobs = Mathf.Max(1, Gameplay.ShootingBlobs.instance.Count);
                return gameModeDifficulty.parasiteMonsterChance.GetChance(level, blobs);
            }

            public bool IsAtMaxDifficulty()
            {
                var blobs = Mathf.Max(1, Gameplay.ShootingBlobs.instance.Count);
                // True when the unclamped monster chance has reached its cap and the spawn range
                // max has been pushed down to the out-of-wave minimum; IncreaseLevel checks this
                // only outside a wave.
                return gameModeDifficulty.monsterChance.IsAtMax(level, blobs) &&
                       UpdateSpawnTimeoutRange().max == gameModeDifficulty.minSpawnShadowTimeout;
            }
        }

        [Serializable]
        public class GameModeDifficulty
        {
            public GameState.GameMode gameMode;
            public int firstMaxBlobs;
            public float baseDifficultyDuration;
            public float difficultyDurationMultiplier;
            public Range baseSpawnShadow;
            public float minSpawnShadowTimeout;
            public float minSpawnShadowTimeoutInWave;
            public float spawnDecreasePerDifficultyLevel;
            public float spawnDecreasePerBlob;
            
            [Tooltip("The chance for a shadow to be any monster instead of a Blob")]
            public Chance monsterChance;
            public float monsterChanceInWave;
            [Tooltip("The chance for a monster to be an armored monster")]
            public Chance armoredMonsterChance;
            [Tooltip("The chance for a monster to be a parasite monster")]
            public Chance parasiteMonsterChance;
            [Tooltip("This is multiplied by the number of waves passed")]
            public int difficultyLevelAfterWave;

            public float headlightChance;
            public float bubbleChance;
            public float thinBlobChance;
            
            public WeaponChance[] _weaponChances;
            public Dictionary<GameState.Weapon, float> weaponChances;
        }

        public GameModeDifficulty[] _difficultySettings;

        private static readonly Dictionary<GameState.GameMode, GameModeDifficulty> difficultySettings =
            new Dictionary<GameState.GameMode, GameModeDifficulty>();

        public static GameModeDifficulty gameModeDifficulty;

        public static void SelectGameMode(GameState.GameMode gameMode)
        {
            // Throws KeyNotFoundException for a mode with no entry; the level restarts at 0 with
            // the base duration.
            gameModeDifficulty = difficultySettings[gameMode];

            SetLevel(0);

            difficultyLevel.levelAfterWave = gameModeDifficulty.difficultyLevelAfterWave;
            difficultyLevel.isInWave = false;
            difficultyLevel.wavesStarted = 0;
        }

        public static void OnWaveStarted()
        {
            difficultyLevel.isInWave = true;
            difficultyLevel.wavesStarted++;

            // Computed in integer arithmetic before the float assignment, so waves 1, 2, 3 and 4
            // give 1, 2, 5 and 8.
            difficultyLevel.difficultyDuration =
                (difficultyLevel.wavesStarted * difficultyLevel.wavesStarted + 1) / 2;
        }

        public static void OnWaveEnded(bool notifyGame = true)
        {
            difficultyLevel.isInWave = false;
            // Sets the level to the stored target, then advances the target by one step; with a
            // step of 5 the first wave ends at level 5 and the next at 10.
            SetLevel(difficultyLevel.levelAfterWave);
            difficultyLevel.levelAfterWave += gameModeDifficulty.difficultyLevelAfterWave;

            if (notifyGame)
            {
                GameImpl.instance.OnWaveEnded();
            }
        }

        /// <summary>
        /// Leaves any wave and restores the level to levelAfterWave without advancing it or
        /// notifying the game, so the next OnWaveEnded lands on the same level.
        /// </summary>
        public static void ResetToLastWave()
        {
            difficultyLevel.isInWave = false;
            SetLevel(difficultyLevel.levelAfterWave);
        }

        public static void IncreaseLevel(bool notifyGame = true)
        {
            difficultyLevel.level++;

            // During a wave the increment above is overwritten by OnWaveEnded. Outside one,
            // maximum difficulty starts a wave; otherwise the duration is scaled as SetLevel does
            // for each level.
            if (difficultyLevel.isInWave)
                OnWaveEnded(notifyGame);
            else if (difficultyLevel.IsAtMaxDifficulty())
                OnWaveStarted();
            else
                difficultyLevel.difficultyDuration *= gameModeDifficulty.difficultyDurationMultiplier;
        }

        public static void ReduceLevel(int levelsToReduce)
        {
            if (difficultyLevel.level == 0)
                return;

            if (difficultyLevel.isInWave)
            {
                // Ending the wave resets the level and duration; one reduction is spent on it.
                OnWaveEnded();
                levelsToReduce--;
            }

            // Clamp to the level after the wave, so level never goes negative.
            if (difficultyLevel.level < levelsToReduce)
                levelsToReduce = difficultyLevel.level;

            // At level 4 outside a wave, a request for 6 is clamped to 4, so the level becomes 0
            // and the duration is divided four times, reversing IncreaseLevel's scaling.
            difficultyLevel.level -= levelsToReduce;

            for (int i = 0; i < levelsToReduce; i++)
                difficultyLevel.difficultyDuration /= gameModeDifficulty.difficultyDurationMultiplier;
        }

        public static void IncreaseLevelUpToWave(int levelsToAdd)
        {
            // The condition is checked before each call, so this stops once a wave starts and
            // never ends one.
            for (int i = 0; i < levelsToAdd && !difficultyLevel.isInWave; i++)
                IncreaseLevel();
        }

        public static void JumpToAfterWave(int wave)
        {
            // Raises the level until the requested wave has started; the final call then ends it
            // without notifying the game. If that wave had already started, only the final call
            // runs.
            while (difficultyLevel.wavesStarted < wave)
                IncreaseLevel(false);

            IncreaseLevel(false);
        }

        private static void SetLevel(int level)
        {
            difficultyLevel.level = level;
            // The duration is base times multiplier to the power of level; base 30 with multiplier
            // 0.9 at level 2 gives 24.3.
            difficultyLevel.difficultyDuration = gameModeDifficulty.baseDifficultyDuration;
            for (int i = 0; i < level; i++)
                difficultyLevel.difficultyDuration *= gameModeDifficulty.difficultyDurationMultiplier;
        }

        protected void Awake()
        {
            instance = this;
            
            // A later entry for the same weapon or mode replaces an earlier one, and the inspector
            // arrays are dropped afterwards.
            foreach (var setting in _difficultySettings)
            {
                setting.weaponChances = new Dictionary<GameState.Weapon, float>();
                foreach (var entry in setting._weaponChances)
                    setting.weaponChances[entry.weapon] = entry.chance;
                setting._weaponChances = null;

                difficultySettings[setting.gameMode] = setting;
            }

            _difficultySettings = null;
        }
    }
}
