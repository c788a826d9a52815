/*
 * Keeps difficulty tables for each game mode, indexed in Awake, plus one static DifficultyLevel
 * that tracks the level, wave state and level duration. SelectGameMode picks a table and resets
 * the level. Outside a wave, IncreaseLevel scales the duration by a multiplier until maximum
 * difficulty starts a wave; ending a wave jumps to a level that grows by a fixed step per wave.
 * DifficultyLevel's getters turn the level and the current ShootingBlobs count into spawn timeouts
 * and monster chances. SelectGameMode must run before any of these.
 */
using GameStateNamespace;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DifficultySettings : MonoBehaviour {
	static DifficultySettings instance;

	[Serializable]
	public class WeaponChance {
		public GameState.Weapon weapon;
		public float chance;
	}

	[Serializable]
	public class Range {
		public float min, max;

		public float Random() {
			return UnityEngine.Random.Range(min, max);
		}
	}

	[Serializable]
	public class Chance {
		public float baseChance;
		public Range allowedRange;
		public float incPerDifficultyLevel;
		public float incPerBlob;

		/// <summary>
		/// Linear in level and blobs: base 0.2, 0.05 per level and 0.01 per blob at level 3 with 4
		/// blobs give 0.2 + 0.15 + 0.04 = 0.39, before clamping.
		/// </summary>
		private float _GetChance(int level, int blobs) {
			return this.baseChance + this.incPerDifficultyLevel * level + this.incPerBlob * blobs;
		}

		public float GetChance(int level, int blobs) {
			return Mathf.Clamp(_GetChance(level, blobs), allowedRange.min, allowedRange.max);
		}

		/// <summary>
		/// Tests the unclamped value, so it stays true past the cap.
		/// </summary>
		public bool IsAtMax(int level, int blobs) {
			return _GetChance(level, blobs) >= allowedRange.max;
		}
		
	}

	[Serializable]
	public class DifficultyLevel {
		public float difficultyDuration;
		/// <summary>
		/// The level the next wave end sets.
		/// </summary>
		public int levelAfterWave;

		public int level;
		public int wavesStarted;
		public bool isInWave;

		Range spawnTimeout = new Range();

		public float GetDuration() {
			return difficultyDuration;
		}

		private Range UpdateSpawnTimeoutRange() {

			// The blob count is floored at 1, so the per-blob terms always count at least one
			// blob.
			int blobs = Mathf.Max(1, ShootingBlobs.instance.Count);

			// 0.1 per level and 0.05 per blob at level 2 with 4 blobs give a reduction of 0.4,
			// turning a base range of 2..3 into 1.6..2.6 unless the floor is higher; max is never
			// below min.
			float reduction = DifficultySettings.gameModeDifficulty.spawnDecreasePerDifficultyLevel * level + DifficultySettings.gameModeDifficulty.spawnDecreasePerBlob * blobs;

			float minimal = DifficultySettings.gameModeDifficulty.minSpawnShadowTimeout;
			if (isInWave) minimal = DifficultySettings.gameModeDifficulty.minSpawnShadowTimeoutInWave;

			spawnTimeout.min = Mathf.Max(minimal, DifficultySettings.gameModeDifficulty.baseSpawnShadow.min - reduction);
			spawnTimeout.max = Mathf.Max(spawnTimeout.min, DifficultySettings.gameModeDifficulty.baseSpawnShadow.max - reduction);
			return spawnTimeout;
		}

		public float GetSpawnTimeout() {
			return UpdateSpawnTimeoutRange().Random();
		}

		public float GetMonsterChance() {
			// During a wave, level and blob count are ignored.
			if (isInWave) {
				return DifficultySettings.gameModeDifficulty.monsterChanceInWave;
			}
			int blobs = Mathf.Max(1, ShootingBlobs.instance.Count);
			return DifficultySettings.gameModeDifficulty.monsterChance.GetChance(level, blobs);
		}

		public float GetArmoredMonsterChance() {
			int blobs = Mathf.Max(1, ShootingBlobs.instance.Count);
			return DifficultySettings.gameModeDifficulty.armoredMonsterChance.GetChance(level, blobs);
		}

		public float GetParasiteMonsterChance() {
			int blobs = Mathf.Max(1, ShootingBlobs.instance.Count);
			return DifficultySettings.gameModeDifficulty.parasiteMonsterChance.GetChance(level, blobs);
		}

		public bool IsAtMaxDifficulty() {
			int blobs = Mathf.Max(1, ShootingBlobs.instance.Count);
			// The spawn max equals minSpawnShadowTimeout only once both ends of the range are
			// pushed down to that floor. IncreaseLevel calls this only outside a wave, so the
			// out-of-wave floor applies.
			return DifficultySettings.gameModeDifficulty.monsterChance.IsAtMax(level, blobs) && UpdateSpawnTimeoutRange().max == DifficultySettings.gameModeDifficulty.minSpawnShadowTimeout;
		}
	}

	[Serializable]
	public class GameModeDifficulty {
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

	static Dictionary<GameState.GameMode, GameModeDifficulty> difficultySettings = new Dictionary<GameState.GameMode, GameModeDifficulty>();
	public static DifficultyLevel difficultyLevel = new DifficultyLevel();
	public GameModeDifficulty[] _difficultySettings;
	public static GameModeDifficulty gameModeDifficulty;
	

	/// <summary>
	/// Starts at level 0 with the base duration; the first wave end will set the level to one step.
	/// </summary>
	public static void SelectGameMode(GameState.GameMode gameMode) {
		gameModeDifficulty = difficultySettings[gameMode];
		SetLevel(0);
		difficultyLevel.levelAfterWave = gameModeDifficulty.difficultyLevelAfterWave;
		difficultyLevel.isInWave = false;
		difficultyLevel.wavesStarted = 0;
	}

	public static void OnWaveStarted() {
		difficultyLevel.isInWave = true;
		difficultyLevel.wavesStarted++;
		// Integer division before conversion: wave 1 gives 1, wave 2 gives 2, wave 3 gives 5, wave
		// 4 gives 8. This replaces the level-based duration.
		difficultyLevel.difficultyDuration = (difficultyLevel.wavesStarted * difficultyLevel.wavesStarted + 1)/2;
	}

	/// <summary>
	/// With a step of 3, the first wave end sets level 3 and the next sets 6.
	/// </summary>
	public static void OnWaveEnded(bool notifyGame = true) {
		difficultyLevel.isInWave = false;
		SetLevel(difficultyLevel.levelAfterWave);
		difficultyLevel.levelAfterWave += gameModeDifficulty.difficultyLevelAfterWave;
		if (notifyGame) Game.instance.OnWaveEnded();
	}

	/// <summary>
	/// Sets the same level the next OnWaveEnded would use, without advancing it or notifying Game.
	/// </summary>
	public static void ResetToLastWave() {
		difficultyLevel.isInWave = false;
		SetLevel(difficultyLevel.levelAfterWave);
	}

	/// <summary>
	/// During a wave, the increment is overwritten at once, because OnWaveEnded resets the level.
	/// </summary>
	public static void IncreaseLevel(bool notifyGame = true) {
		++difficultyLevel.level;
		if (difficultyLevel.isInWave) {
			OnWaveEnded(notifyGame);
		}
		else if (difficultyLevel.IsAtMaxDifficulty()) {
			OnWaveStarted();
		}
		else {
			difficultyLevel.difficultyDuration *= gameModeDifficulty.difficultyDurationMultiplier;
		}
	}

	/// <summary>
	/// Leaving a wave uses up one step, and that step resets the level and duration to the
	/// post-wave values before the remaining ones, clamped to that level, are taken off.
	/// </summary>
	public static void ReduceLevel(int levelsToReduce) {
		// At level 0 nothing changes, even during a wave.
		if (difficultyLevel.level == 0) return;
		if (difficultyLevel.isInWave) {
			OnWaveEnded(true);
			--levelsToReduce;
		}

		// The level never goes below 0; at level 2, reducing by 5 removes 2.
		if (difficultyLevel.level < levelsToReduce) {
			levelsToReduce = difficultyLevel.level;
		}

		difficultyLevel.level -= levelsToReduce;

		// Each division undoes one multiplication from SetLevel.
		for (int i = 0; i < levelsToReduce; ++i) {
			difficultyLevel.difficultyDuration /= gameModeDifficulty.difficultyDurationMultiplier;
		}
	}

	public static void IncreaseLevelUpToWave(int levelsToAdd) {
		// Stops as soon as a wave starts.
		for (int i = 0; i < levelsToAdd && !difficultyLevel.isInWave; ++i) {
			IncreaseLevel();
		}
	}

	/// <summary>
	/// Increases until the given wave has started, then once more, which ends that wave without
	/// notifying Game and leaves the level at its post-wave value.
	/// </summary>
	public static void JumpToAfterWave(int wave) {
		while (difficultyLevel.wavesStarted < wave) {
			IncreaseLevel(false);
		}
		IncreaseLevel(false);
	}

	/// <summary>
	/// The duration is base × multiplier^level: base 10, multiplier 1.2 and level 2 give 14.4.
	/// </summary>
	private static void SetLevel(int level) {
		difficultyLevel.level = level;
		difficultyLevel.difficultyDuration = gameModeDifficulty.baseDifficultyDuration;

		for (int i = 0; i < level; ++i) {
			difficultyLevel.difficultyDuration *= gameModeDifficulty.difficultyDurationMultiplier;
		}
	}

	void Awake() {
		instance = this;

		// Turns each mode's serialized weapon chances into a dictionary and drops the arrays. A
		// repeated game mode overwrites the earlier entry.
		foreach (var gameMode in _difficultySettings) {
			gameMode.weaponChances = new Dictionary<GameState.Weapon, float>();
			foreach (var weaponChance in gameMode._weaponChances) {
				gameMode.weaponChances[weaponChance.weapon] = weaponChance.chance;
			}
			gameMode._weaponChances = null;
			difficultySettings[gameMode.gameMode] = gameMode;
		}
		_difficultySettings = null;
	}
}
