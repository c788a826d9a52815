using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Gameplay;
using Zaltarex.Utils;

namespace Product.UI
{
	[RequireComponent(typeof(Slider))]
	public class XpBar : MonoBehaviour
	{
		/// <summary>
		/// Seconds per full bar; the lerp duration scales with distance, so 0.3 to 0.8 takes 1
		/// second.
		/// </summary>
		private const float TIME_TO_FULL_PROGRESS = 2f;

		public static event Action OnLevelUp;

		// -----------------------------------------------------
		// Runtime variables.

		public float goalProgress;

		// Lerp helper
		private MathsUtils.Lerp interpolation = new MathsUtils.Lerp(0f, 0f, 0f);

		// Delay coroutine.
		private bool wait;

		// Pooled dictionary to avoid garbage creation..
		private Dictionary<string, string> levelUpParameters;

		// Component cache;
		private Slider sliderComponent;

		protected void Awake()
		{
			// Capacity 3: atlas is fixed here, while text and image are rewritten on each
			// level-up.
			levelUpParameters = new Dictionary<string, string>(3)
			{
				{ "atlas", "GuiMenu" }
			};

			sliderComponent = GetComponent<Slider>();
		}

		protected void OnEnable()
		{
			// (OPTIMIZATION: We could also use just one bool for both "init" and "checking if the animation should end".)
			wait = false;

			// Read before the rewind below, so it holds progress that includes this match's score.
			goalProgress = XpSystem.GetProgress();

			if (!GameImpl.instance.xpRewardsGranted)
			{
				// HACK: If we can't call all XP rewards, then we reduce
				// the current total score to simulate getting to the end level animation.
				XpSystem.UpdateProgress((uint)(GameState.instance.Xp - GameImpl.instance.score));

				// Initialize the lerp animation.
				interpolation.Reset(GameState.instance.XpProgress, goalProgress,
					(goalProgress - GameState.instance.XpProgress) * TIME_TO_FULL_PROGRESS);

				// As there's no delayer now, we check the state in OnEnable and OnClick.
				GameOverInputCapture.OnClick += JumpToEndOfAnimation;

				wait = true;

				// Keeps Update from animating until the menu has finished moving in.
				StartCoroutine(CoroutineUtils.DelayRealSeconds(this, () =>
				{
					wait = false;
				}, UIManager.instance.MOVE_IN_TIME));
			}
			else
			{
				// Rewards were already handled, so any remaining levels are granted without
				// popups.
				GrantAllDueRewardsWithNoPopup();
			}

			// Set the bar directly.
			sliderComponent.value = GameState.instance.XpProgress;
		}

		protected void OnDisable()
		{
			// All handlers are removed whether or not they were added, since any of them may be
			// pending.
			GameOverInputCapture.OnClick -= JumpToEndOfAnimation;

			UIManager.instance.OnAfterPopupHidden -= ShowLevelUpPopup;
			UIManager.instance.OnAfterPopupHidden -= ToggleModesMenu;
		}

		protected void Update()
		{
			// Idle during the move-in delay and once every reward is granted.
			if (wait || GameImpl.instance.xpRewardsGranted)
			{
				return;
			}

			var progress = interpolation.Update();

			// Reaching 1 means a level was crossed; the level-up path takes over.
			if (progress >= 1f)
			{
				JumpToEndOfAnimation();
			}
			else
			{
				sliderComponent.value = progress;

				// This is true when the lerp has reached its target in this frame.
				if (interpolation.hasReachedTarget)
				{
					// Progress is saved only once the lerp lands on its target.
					GameState.instance.XpProgress = progress;
					GameStateManager.Save();

					GameImpl.instance.xpRewardsGranted = true;

					// Unsubscribe from inputs.
					GameOverInputCapture.OnClick -= JumpToEndOfAnimation;
				}
			}
		}

		private void GrantAllDueRewardsWithNoPopup()
		{
			// If this is false, all the rewards have been already granted.
			while (goalProgress >= 1f)
			{
				XpSystem.GrantCurrentLevelReward();

				// This will bring a progress to the tune of 0.0xx, but we don't use it anyway.
				goalProgress = XpSystem.AdvanceToNextLevel();

				if (OnLevelUp != null)
				{
					OnLevelUp();
				}
			}

			GameImpl.instance.xpRewardsGranted = true;
		}

		private void AdvanceLevelWithPopup()
		{
			// Unsubscribe from here to avoid hiding the popup twice.
			GameOverInputCapture.OnClick -= JumpToEndOfAnimation;

			// Subscribed before hiding, so the hidden event opens the new level-up popup.
			UIManager.instance.OnAfterPopupHidden += ShowLevelUpPopup;
			UIManager.instance.HidePopup(Menu.LevelUpPopup, animate: false);
		}

		private void ShowLevelUpPopup(Menu popup)
		{
			if (popup != Menu.LevelUpPopup)
			{
				return;
			}

			// Unsubscribe.
			UIManager.instance.OnAfterPopupHidden -= ShowLevelUpPopup;

			// Resubscribe.
			GameOverInputCapture.OnClick += JumpToEndOfAnimation;

			// Set the message parameters.
			XpConfig.RewardType rewardType = SetLevelUpParameters(XpSystem.currentLevel.reward,
				XpSystem.currentLevel.rewardValue);

			UIManager.instance.ShowPopup(Menu.LevelUpPopup, levelUpParameters, animate: true);

			// A game-mode level leads to the modes menu, so any levels still due are granted at
			// once without popups.
			if (rewardType == XpConfig.RewardType.GameMode)
			{
				goalProgress = XpSystem.AdvanceToNextLevel();
				GrantAllDueRewardsWithNoPopup();
			}
			else
			{
				XpSystem.GrantCurrentLevelReward();
				goalProgress = XpSystem.AdvanceToNextLevel();
			}
		}

		private XpConfig.RewardType SetLevelUpParameters(XpConfig.RewardType reward, int value)
		{
			switch (reward)
			{
				case XpConfig.RewardType.Blobs:
					levelUpParameters["text"] = value + " Emergency Blobs!";
					levelUpParameters["image"] = "LevelUpBlobs";
					break;

				case XpConfig.RewardType.Coins:
					levelUpParameters["text"] = value + " Coins!";
					levelUpParameters["image"] = "LevelUpCoins";
					break;

				case XpConfig.RewardType.GameMode:
				{
					// For GameMode rewards, value holds a GameState.GameMode.
					var gameMode = (GameState.GameMode)value;

					// An already unlocked mode shows its alternate reward, and that reward's type
					// is returned, so the caller treats it as a plain reward and the modes menu is
					// not opened.
					if (GameState.GameModes[gameMode] == GameState.GameModeState.Unlocked)
					{
						var alternateReward = GameXpSystem.alternateRewards[gameMode];
						return SetLevelUpParameters(alternateReward.reward, alternateReward.rewardValue);
					}
					else
					{
						levelUpParameters["text"] = "New game mode unlocked!";

						if (gameMode == GameState.GameMode.Parasite)
						{
							levelUpParameters["image"] = "PlayTimeR";
						}
						else
						{
							// Image name is "Play" plus the mode name plus "R"; Parasite alone
							// uses "PlayTimeR".
							levelUpParameters["image"] = "Play" + gameMode + "R";
						}
					}

					UIManager.instance.OnAfterPopupHidden += ToggleModesMenu;
					break;
				}
			}

			return reward;
		}

		private void JumpToEndOfAnimation()
		{
			// Below 1 the bar ends inside the current level, so the animation stops here.
			if (goalProgress < 1f)
			{
				sliderComponent.value = goalProgress;

				GameState.instance.XpProgress = goalProgress;
				GameStateManager.Save();

				GameOverInputCapture.OnClick -= JumpToEndOfAnimation;
				GameImpl.instance.xpRewardsGranted = true;
			}
			else
			{
				AdvanceLevelWithPopup();

				if (OnLevelUp != null)
				{
					OnLevelUp();
				}

				// Create a new interpolation goal.
				interpolation.Reset(0, goalProgress, goalProgress * TIME_TO_FULL_PROGRESS);
				sliderComponent.value = 0;
			}
		}

		private void ToggleModesMenu(Menu hiddenPopup)
		{
			if (hiddenPopup != Menu.LevelUpPopup)
			{
				return;
			}

			UIManager.instance.OnAfterPopupHidden -= ToggleModesMenu;

			UIManager.instance.ToggleMenu(Menu.ModesMenu);
		}
	}
}
