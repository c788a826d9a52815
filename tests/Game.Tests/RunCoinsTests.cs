/*
 * Plays a booted run in which every monster is a coin carrier, and checks coin earning and the BI
 * log lines for game start and game over. The constructor resets the economy and empties the
 * static boss-model caches. It then builds the menus and GameScene, forces coinMonsterChance to 1,
 * and boots with the scene's assets plus the economy config and an empty wallet. Finally it waits
 * for loading, hooks the Unity log and starts the game. Dispose unhooks the log callback, so later
 * tests do not write into this instance's list.
 */
using System.Collections.Generic;
using System.Linq;
using Product;
using Product.Gameplay;
using Product.Gameplay.Entities;
using UnityEngine;
using Xunit;
using Zaltarex;
using Zaltarex.Config;
using Zaltarex.InAppPurchase;
using Zaltarex.Messages;

namespace Game.Tests
{
	/// <summary>A run with the coins: every monster carries a coin.</summary>
	public class RunCoinsTests : System.IDisposable
	{
		readonly GameScene scene;
		readonly List<string> log = new List<string>();

		public RunCoinsTests()
		{
			EconomyTests.Fresh();
			// BossMonsterModel keeps its models in static non-public collections that outlive a
			// test. Clear is invoked on each one so that bosses from an earlier scene do not leak
			// into this one.
			foreach (var field in new[] { "allBossModels", "allBossModelsByGroupIndex" })
			{
				var info = typeof(BossMonsterModel).GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
				info.FieldType.GetMethod("Clear").Invoke(info.GetValue(null), null);
			}
			foreach (var menu in new[] { "MainMenu", "GameGuiMenu", "GameOverMenu" }) UIKit.Menu(menu);
			scene = new GameScene();
			// A chance of 1 removes randomness from whether a monster carries a coin.
			PlayerLoop.SetField(scene.Settings, "coinMonsterChance", 1f);
			new GameObject("RemoteConfig").AddComponent<RemoteConfigManager>();
			var assets = scene.Assets().Concat(new ZaltarexScriptableObject[] { EconomyTests.Config(), EconomyTests.Wallet(0) }).ToArray();
			World.Boot(assets, scene.Services(), buildGameScene: () => { UIKit.Scene(); scene.Build(); });
			World.RunUntil(() => GameController.Instance.IsGameLoaded);
			// Hooked after loading and before the start message, so log holds the start report but
			// nothing from boot.
			Application.logMessageReceived += Record;
			GlobalMessagesHub.Instance.Dispatch(RequestStartGameMessage.instance);
		}

		void Record(string text, string stack, LogType type) { log.Add(text); }

		public void Dispose() { Application.logMessageReceived -= Record; }

		[Fact]
		public void Shooting_a_coin_carrier_leaves_a_coin_monster_and_shooting_that_earns_a_coin()
		{
			CoinMonsterEntityController coinMonster = null;
			// Each frame taps (540, 960) whenever a hostile entity is targeted. The first
			// CoinMonsterEntityController seen as a target is kept. The loop stops once the coin
			// balance turns positive, and a balance of exactly 1 then means a single coin was
			// earned.
			World.RunUntil(() =>
			{
				var target = scene.Targeting.CurrentTarget;
				if (target != null && !target.Model.IsFriendly)
				{
					coinMonster = coinMonster ?? target as CoinMonsterEntityController;
					PlayerLoop.Touch(540, 960);
				}
				return CurrencyManager.GetBalance(Currency.Coins) > 0;
			});
			Assert.NotNull(coinMonster);
			Assert.Equal(1, CurrencyManager.GetBalance(Currency.Coins));
		}

		[Fact]
		public void Game_start_and_game_over_are_reported()
		{
			GlobalMessagesHub.Instance.Dispatch(RequestGameOverMessage.instance);
			// This is the first game in a fresh state, so the start report carries stage=1 and
			// games=1. Nothing was shot, so game over reports score=0. The leading space in "
			// stage=1" matches stage only as its own key, not as the tail of a longer key.
			Assert.Contains(log, line => line.StartsWith("BI GameStarted") && line.Contains("stage=1") && line.Contains("games=1"));
			Assert.Contains(log, line => line.StartsWith("BI GameOver") && line.Contains("score=0") && line.Contains(" stage=1"));
		}
	}
}
