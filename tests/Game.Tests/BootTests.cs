/*
 * Checks the boot sequence run by World.Boot. RecordingAsset appends each lifecycle callback to a
 * static list that the constructor clears. The tests assert the order of awake, late awake, scene
 * loaded, the GameLoadedMessage and queued update tasks. They also check that saved state survives
 * a new boot and that a loading error keeps the game scene closed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltarex;
using Zaltarex.Messages;
using Zaltarex.Reporting;

namespace Game.Tests
{
	public class RecordingAsset : ZaltarexScriptableObject
	{
		public static readonly List<string> Calls = new List<string>();

		/// <summary>
		/// Adds " without state" when GameState is not yet initialized, so the expected list also
		/// proves state exists before the first awake.
		/// </summary>
		public override void OnGameAwake() { Calls.Add(name + ".Awake" + (GameState.IsInitialized ? "" : " without state")); }
		public override void OnGameLateAwake() { Calls.Add(name + ".LateAwake"); }
		public override void OnGameSceneLoaded() { Calls.Add(name + ".SceneLoaded"); }
	}

	public class ModelA : ScriptableObject {}
	public class ModelB : ScriptableObject {}

	public class BootTests
	{
		public BootTests() { World.Fresh(); RecordingAsset.Calls.Clear(); }

		[Fact]
		public void Boot_runs_assets_in_order_loads_the_game_scene_then_runs_queued_tasks()
		{
			var first = World.Asset<RecordingAsset>();
			var second = World.Asset<RecordingAsset>();
			first.name = "first";
			second.name = "second";
			var model = World.Asset<ModelA>();
			var real = World.Asset<ModelB>();
			var mock = World.Asset<ModelB>();
			// ModelB is registered with a real and a mock and the flag true; ServiceLocator is
			// then expected to return the mock.
			var booted = World.Boot(new ZaltarexScriptableObject[] { first, second },
				new[] { World.Service<ModelA>(model), World.Service<ModelB>(real, mock, true) }, minLoadingTime: 2f);

			Assert.Same(model, ServiceLocator.Get<ModelA>());
			Assert.Same(mock, ServiceLocator.Get<ModelB>());
			Assert.True(GameState.IsInitialized);

			var calls = RecordingAsset.Calls;
			GameController.Instance.ExecuteOnUpdate(() => calls.Add("task 1"));
			GameController.Instance.ExecuteOnUpdate(() => calls.Add("task 2"));
			GlobalMessagesHub.Instance.Subscribe<GameLoadedMessage>(new LoadedRecorder(calls));

			// 1.5 s is under the 2 s minimum loading time, so only the awake calls are expected
			// and the scene has not loaded.
			PlayerLoop.Run(1.5f);
			Assert.Equal(0, booted.GameSceneLoads);
			Assert.Equal(new[] { "first.Awake", "second.Awake", "first.LateAwake", "second.LateAwake" }, calls);

			// Nine calls are expected: four awake, two scene loaded, the loaded message and the
			// two queued tasks, which run after the message.
			World.RunUntil(() => calls.Count == 9);
			Assert.Equal(1, booted.GameSceneLoads);
			Assert.True(Time.time >= 2f);
			Assert.Equal(new[] { "first.SceneLoaded", "second.SceneLoaded", "loaded", "task 1", "task 2" }, calls.Skip(4));
			// Progress climbs in steps of 0.125 at first, and the next check requires it to be in
			// ascending order throughout.
			Assert.Equal(new[] { 0.125f, 0.25f, 0.375f, 0.5f }, booted.Loading.Progress.Take(4));
			Assert.Equal(booted.Loading.Progress.OrderBy(p => p), booted.Loading.Progress);
			Assert.Single(Object.FindObjectsOfType<GameController>());
		}

		class LoadedRecorder : IMessageHandler
		{
			readonly List<string> calls;
			public LoadedRecorder(List<string> calls) { this.calls = calls; }
			public void OnMessage<T>(T message) where T : class { calls.Add(message is GameLoadedMessage ? "loaded" : "other"); }
		}

		[Fact]
		public void Saved_state_survives_a_new_boot_and_each_boot_counts_a_visit()
		{
			var booted = World.BootAndLoad();
			Assert.Equal(1, GameState.Instance.Visits);
			Assert.Equal("first", booted.Tip.text);
			GameState.Instance.Coins = 7;
			GameState.Games++;
			GameStateManager.Save();

			// Keeps the same persistent data path, so the second boot reads the saved file again.
			World.Fresh(Application.persistentDataPath);
			booted = World.BootAndLoad();
			Assert.Equal(2, GameState.Instance.Visits);
			Assert.Equal("second", booted.Tip.text);
			Assert.Equal(7u, GameState.Instance.Coins);
			Assert.Equal(1, GameState.instance.Games);
		}

		[Fact]
		public void A_loading_error_shows_in_the_tip_and_the_game_scene_never_opens()
		{
			var booted = World.Boot(new ZaltarexScriptableObject[0], minLoadingTime: 1f);
			PlayerLoop.Step();
			ErrorReporter.ReportError("No space left on device");
			PlayerLoop.Run(5f);

			Assert.Equal("No space left on device", booted.Tip.text);
			Assert.Equal(0, booted.GameSceneLoads);
			Assert.False(GameController.Instance.IsGameLoaded);
		}
	}
}
