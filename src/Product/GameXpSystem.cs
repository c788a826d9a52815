/*
 * Builds the XP level rewards for this game and grants them. Awake scans the level table and
 * records, for each game mode, the index of the level that unlocks it; it also copies the
 * serialized alternate rewards into a static dictionary keyed by mode. When a level is reached,
 * GrantLevelReward adds coins or blobs to GameState or unlocks a mode.
 * MakeSureCurrentLevelRewardWasGiven re-applies only a mode unlock, because that step just sets a
 * state and can safely repeat.
 */
using System.Collections.Generic;
using Zaltarex;
using Product.Gameplay;
using Product.Social;
using Zaltarex.Gameplay;
using Zaltarex.Utils;

namespace Product
{
	public class GameXpSystem : XpSystem
	{
		[System.Serializable]
		public class AlternateReward
		{
			public GameState.GameMode gameMode;
			public XpConfig.RewardType reward;
			public int rewardValue; 
		}

		public AlternateReward[] _alternateRewards;

		public static Dictionary<GameState.GameMode, AlternateReward> alternateRewards = new Dictionary<GameState.GameMode, AlternateReward>();
		public static Dictionary<GameState.GameMode, int> levelToUnlockedMode = new Dictionary<GameState.GameMode, int>();

		public override void Awake()
		{
			base.Awake();

			// If two levels unlock the same mode, the later index overwrites the earlier one, so
			// the map keeps the last level that unlocks it.
			for (int levelIndex = 0; levelIndex < levels.Length; ++levelIndex)
			{
				if (levels[levelIndex].reward == XpConfig.RewardType.GameMode)
					levelToUnlockedMode[(GameState.GameMode) levels[levelIndex].rewardValue] = levelIndex;
			}

			// A duplicate gameMode entry replaces the earlier one. The array is cleared
			// afterwards, so the static dictionary becomes the only copy.
			foreach (AlternateReward reward in _alternateRewards)
				alternateRewards[reward.gameMode] = reward;
			_alternateRewards = null;
		}

		protected override void GrantLevelReward(XpSystem.Level level)
		{
			switch (level.reward)
			{
				case XpConfig.RewardType.Coins:
					// rewardValue is cast to uint, so it is expected to be non-negative. Coins go
					// to both the spendable balance and the lifetime total.
					GameState.instance.Coins += (uint) level.rewardValue;
					GameState.instance.TotalCoinsEarned += (uint) level.rewardValue;
					// This runs after the addition, so the achievement check sees the new balance.
					GameAchievements.GrantCoinsAchievementIfEligible(GameState.instance.Coins);
					break;
				
				case XpConfig.RewardType.Blobs:
					GameState.instance.Blobs += (uint) level.rewardValue;
					break;
				
				case XpConfig.RewardType.GameMode:
					GrantGameMode((GameState.GameMode) level.rewardValue);
					break;
			}
		}
		
		/// <summary>
		/// Coin and blob rewards add to a balance and would double if applied again, so only a mode
		/// unlock is re-applied here.
		/// </summary>
		protected override void MakeSureCurrentLevelRewardWasGiven()
		{
			if (XpSystem.currentLevel.reward == XpConfig.RewardType.GameMode)
			{
				GrantGameMode((GameState.GameMode) XpSystem.currentLevel.rewardValue);
			}
		}
		
		private void GrantGameMode(GameState.GameMode mode)
		{
			GameState.GameModes[mode] = GameState.GameModeState.Unlocked;
			// The newly unlocked mode becomes the last mode, which HopelessGameStarter reads to
			// choose the mode for the next game.
			GameState.instance.LastGameMode = mode;
		}
	}
}
