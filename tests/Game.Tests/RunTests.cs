/*
 * Drives a booted game scene through whole runs: spawning, targeting and taps, stage and boss
 * progression, losing, game over, pausing, menu changes and the stats popup. Each fact gets a
 * fresh world, empty static boss caches, the four menus and a GameScene booted until loaded. A
 * global Inbox records every dispatched message, so Heard<T> can ask whether a type was seen. Play
 * stands for a player who taps whenever a hostile entity is targeted, and the longer tests clear
 * stages with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Product;
using Product.Gameplay;
using Product.Gameplay.Entities;
using Product.Gameplay.Stages;
using Product.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zaltarex;
using Zaltarex.Messages;
using Zaltarex.UI;

namespace Game.Tests
{
	public class RunTests
	{
		readonly GameScene scene;
		readonly Inbox inbox = new Inbox();

		public RunTests()
		{
			World.Fresh();
			// Static boss-model collections survive between facts, so they are emptied by
			// reflection before building the scene.
			foreach (var field in new[] { "allBossModels", "allBossModelsByGroupIndex" })
			{
				var info = typeof(BossMonsterModel).GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
				info.FieldType.GetMethod("Clear").Invoke(info.GetValue(null), null);
			}
			foreach (var menu in new[] { "MainMenu", "GameGuiMenu", "GameOverMenu", "PausePopup" }) UIKit.Menu(menu);
			scene = new GameScene();
			World.Boot(scene.Assets(), scene.Services(), buildGameScene: () => { UIKit.Scene(); scene.Build(); });
			World.RunUntil(() => GameController.Instance.IsGameLoaded);
			// Subscribed after loading, so the inbox records only what each fact itself causes.
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(inbox);
		}

		List<EntityController> Active()
		{
			// Every active EntityController in the scene, monsters and bosses alike;
			// FindObjectsOfType leaves inactive objects out.
			return UnityEngine.Object.FindObjectsOfType<EntityController>().ToList();
		}

		void StartStage()
		{
			GlobalMessagesHub.Instance.Dispatch(RequestStartGameMessage.instance);
		}

		/// <summary>Taps whenever a monster is the target, until the condition holds.</summary>
		void Play(Func<bool> until, float seconds = 60f)
		{
			World.RunUntil(() =>
			{
				var target = scene.Targeting.CurrentTarget;
				if (target != null && !target.Model.IsFriendly) PlayerLoop.Touch(540, 960);
				return until();
			}, seconds);
		}

		/// <summary>
		/// Any message of type T since construction counts, including ones from earlier steps of
		/// the same fact.
		/// </summary>
		bool Heard<T>() { return inbox.Messages.OfType<T>().Any(); }

		[Fact]
		public void A_stage_spawns_its_sequence_from_the_pools_and_entities_walk_to_the_hero()
		{
			StartStage();
			Assert.Equal(1, scene.Stage.StageNumber);
			var sequence = scene.Stage.SpawningSequence;
			// Stage 1 is expected to hold five spawns, the first two of the plain monster type.
			Assert.Equal(5, sequence.Length);
			Assert.Equal(new[] { scene.MonsterType, scene.MonsterType }, sequence.Take(2).Select(e => e.Entity));

			World.RunUntil(() => Active().Count > 0, 2f);
			var first = Active()[0];
			Assert.Equal("Monster(Clone)", first.name);
			// The entity spawns away from the origin, and a smaller magnitude after half a second
			// is read as walking toward the hero.
			var distance = first.transform.position.magnitude;
			PlayerLoop.Run(0.5f);
			Assert.True(first.transform.position.magnitude < distance);
			World.RunUntil(() => Active().Count > 1, 3f);
		}

		[Fact]
		public void A_tap_shoots_the_nearest_entity_once_the_cooldown_allows_and_the_kill_is_handled()
		{
			StartStage();
			World.RunUntil(() => scene.Targeting.CurrentTarget != null, 3f);
			var target = scene.Targeting.CurrentTarget;
			Assert.False(target.Model.IsFriendly);

			// The touch must land on the Input object. One tap handles the target at once,
			// dropping EntitiesLeftInStage from 5 to 4 and marking that target's sequence entry
			// done.
			Assert.Same(scene.Input.gameObject, PlayerLoop.Touch(540, 960));
			Assert.Equal(4, scene.Stage.EntitiesLeftInStage);
			Assert.True(scene.Stage.SpawningSequence[target.SpawningSequenceIndex].IsDone);

			// Waits out the cooldown for a new target; the second tap takes the count from 4 to 3.
			World.RunUntil(() => scene.Targeting.CurrentTarget != null, 3f);
			var next = scene.Targeting.CurrentTarget;
			PlayerLoop.Touch(540, 960);
			Assert.Equal(3, scene.Stage.EntitiesLeftInStage);
			Assert.True(scene.Stage.SpawningSequence[next.SpawningSequenceIndex].IsDone);
		}
	
		[Fact]
		public void Starting_a_run_resets_it_starts_the_first_stage_shows_the_game_menu_and_counts_the_game()
		{
			// A stale 7 that starting the run must reset to 0.
			scene.Run.EntitiesHandled = 7;
			StartStage();
			Assert.Equal(0, scene.Run.EntitiesHandled);
			Assert.Equal(1, scene.Stage.StageNumber);
			Assert.Equal(0, scene.Group.Index);
			Assert.True(scene.Run.IsGameRunning);
			Assert.Equal("GameGuiMenu", UIManager.instance.currentMenu);
			// The first start in a fresh world makes Games equal 1.
			Assert.Equal(1, GameState.Games);
			Assert.True(Heard<GameStartedMessage>());
		}

		[Fact]
		public void Clearing_stages_advances_and_beating_the_boss_starts_the_next_group()
		{
			StartStage();
			Play(() => scene.Stage.StageNumber == 2);
			Assert.True(Heard<StageClearedMessage>());
			// Stages 1 and 2 are cleared, then the boss stage. Three StageClearedMessages by the
			// boss's defeat, stage 4 and group index 1 mean a group here spans three stages, with
			// the boss in the third.
			Play(Heard<BossDefeatedMessage>);
			Assert.Equal(3, inbox.Messages.OfType<StageClearedMessage>().Count());
			Assert.Equal(4, scene.Stage.StageNumber);
			Assert.Equal(1, scene.Group.Index);
		}

		[Fact]
		public void Two_quick_hits_on_the_boss_each_leave_their_delayed_hit_effect_where_the_boss_was_hit()
		{
			// Builds a pooled splash effect on the first boss prefab. A SpawnTransformEffect takes
			// splashes from the pool after 0.5 s at a local position, and the boss's hitEffects
			// player plays it. The splash template is inactive so that pooled copies start hidden.
			var splash = new GameObject("Splash", typeof(Zaltarex.Collections.PoolableTransform));
			splash.SetActive(false);
			var splashes = new GameObject("Splashes").AddComponent<Zaltarex.Collections.GameObjectPool>();
			splashes.pooledObjectPrefab = splash;
			var boss = scene.Entities.BossesPrefabs[0];
			var hitEffects = new GameObject("Hit effects");
			hitEffects.transform.SetParent(boss.transform);
			var spawn = hitEffects.AddComponent<Product.Effects.SpawnTransformEffect>();
			PlayerLoop.SetField(spawn, "pool", splashes);
			PlayerLoop.SetField(spawn, "delay", 0.5f);
			PlayerLoop.SetField(spawn, "isLocalPosition", true);
			PlayerLoop.SetField(boss, "hitEffects", hitEffects.AddComponent<Product.Effects.EffectsPlayer>());

			StartStage();
			Play(() => scene.Stage.StageNumber == 3);
			var hitAt = new List<Vector3>();
			World.RunUntil(() =>
			{
				var target = scene.Targeting.CurrentTarget;
				// Only hits that lower HP are recorded, and only while HP > 1, so the boss
				// survives both hits. The position is read before the tap, so it is where the hit
				// landed.
				if (target != null && target.Model.TypeModel == scene.BossType && target.Model.HP > 1)
				{
					var position = target.transform.position;
					var hp = target.Model.HP;
					PlayerLoop.Touch(540, 960);
					if (target.Model.HP < hp) hitAt.Add(position);
				}
				return hitAt.Count == 2;
			});
			// The boss moves between hits, so the two positions differ. That lets the test tell
			// each splash apart.
			Assert.NotEqual(hitAt[0], hitAt[1]);
			// One second covers both 0.5 s delays. Each splash must sit where its own hit landed,
			// not where the boss is after the delay.
			PlayerLoop.Run(1f);
			var spawned = splashes.GetComponentsInChildren<Zaltarex.Collections.PoolableTransform>().Select(t => t.transform.position).ToList();
			Assert.Equal(2, spawned.Count);
			Assert.Equal(hitAt, spawned);
		}

		[Fact]
		public void A_monster_reaching_the_hero_loses_the_run_and_game_over_keeps_the_best_stage()
		{
			uint posted = 0;
			// posted receives the score the engine reports; stage 2 was reached, so 2 is expected.
			GameEngine.OnScorePosted += score => posted = score;
			StartStage();
			Play(() => scene.Stage.StageNumber == 2);
			// No taps from here on, so a monster reaches the hero within 30 s and the run is lost.
			World.RunUntil(Heard<PlayerLostMessage>, 30f);
			Assert.True(Heard<MainBlobEatenByMonsterMessage>());
			Assert.False(scene.Run.IsGameRunning);

			GlobalMessagesHub.Instance.Dispatch(RequestGameOverMessage.instance);
			Assert.Equal("GameOverMenu", UIManager.instance.currentMenu);
			Assert.True(Heard<GameOverMessage>());
			Assert.True(scene.Run.HighScoreUpdated);
			Assert.Equal(2u, posted);
			// Reloading the saved state shows that MaxStage 2 was persisted, not just held in
			// memory.
			GameStateManager.Load();
			Assert.Equal(2u, GameState.Instance.MaxStage);
		}

		[Fact]
		public void Pause_stops_time_during_a_run_only_and_unpause_resumes_it()
		{
			// Before any run has started, a pause request is expected to open no popup.
			GlobalMessagesHub.Instance.Dispatch(RequestPauseGameMessage.instance);
			Assert.Empty(UIManager.instance.popups);
			StartStage();
			GlobalMessagesHub.Instance.Dispatch(RequestPauseGameMessage.instance);
			Assert.Equal(new[] { "PausePopup" }, UIManager.instance.popups);
			// Pausing during a run stops time completely, and unpausing restores a time scale of
			// 1.
			Assert.Equal(0f, Time.timeScale);
			GlobalMessagesHub.Instance.Dispatch(RequestUnpauseGameMessage.instance);
			Assert.Empty(UIManager.instance.popups);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void Back_to_the_menu_clears_the_field()
		{
			StartStage();
			World.RunUntil(() => Active().Count > 0, 3f);
			// Once EnteredMenuMessage arrives, no entities may remain and the entities controller
			// must be disabled.
			UIManager.instance.ToggleMenu("MainMenu");
			World.RunUntil(Heard<EnteredMenuMessage>, 3f);
			Assert.Empty(Active());
			Assert.False(scene.EntitiesController.enabled);
		}

		[Fact]
		public void A_run_started_from_the_guns_menu_does_not_switch_the_hero_to_the_shop_idle()
		{
			UIKit.Menu("GunsMenu");
			// Track 0 of the hero's skeleton animation must still play "start" two seconds into a
			// run begun from the guns menu.
			var hero = scene.Hero.GetComponent<Zaltarex.Animation.SkeletonAnimationPlayer>().skeletonAnimation.AnimationState;
			UIManager.instance.ToggleMenu("GunsMenu");
			StartStage();
			PlayerLoop.Run(2f);
			Assert.Equal("start", hero.GetCurrent(0).Animation.Name);
		}

		[Fact]
		public void After_a_run_the_stats_popup_shows_the_games_played_with_the_one_the_run_counted()
		{
			// The popup reads 0 in a fresh state. It is hidden and one frame stepped, so showing
			// it again redraws the text. After one lost run and game over it reads 1.
			UIKit.Child(UIKit.Menu("StatsPopup"), "GamesPlayed", typeof(Text), typeof(TotalGamesPlayed));
			Func<string> shown = () => UIKit.Root("StatsPopup").transform.Find("GamesPlayed").GetComponent<Text>().text;
			UIManager.instance.ShowPopup("StatsPopup");
			Assert.Equal("0", shown());
			UIManager.instance.HideLastPopup();
			PlayerLoop.Step();

			StartStage();
			World.RunUntil(Heard<PlayerLostMessage>, 30f);
			GlobalMessagesHub.Instance.Dispatch(RequestGameOverMessage.instance);
			UIManager.instance.ShowPopup("StatsPopup");
			Assert.Equal("1", shown());
		}
	}
}
