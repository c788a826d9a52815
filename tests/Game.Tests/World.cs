/*
 * Resets the game's static state, builds the shipped loading scene in code and steps the player
 * loop until a test's condition holds. Fresh clears PlayerLoop, locator, singleton and advertising
 * statics, points persistentDataPath at a new temp folder unless one is given, and seeds Random.
 * Boot registers the game scene with PlayerLoop, wires Loading and GameController through their
 * fields, and hands the created objects back in Booted. RunUntil then advances frames. Test
 * parallelization is switched off for the assembly because every test shares these statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zaltarex;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Builds the loading scene the way the game ships it and runs the player loop.</summary>
	public static class World
	{
		public const string GameScene = "Game";

		/// <summary>Starts from nothing, as a new launch of the app does, keeping saved files under dataPath.</summary>
		public static void Fresh(string dataPath = null)
		{
			PlayerLoop.Reset();
			// Fields are looked up by name; if a name is not found, GetField returns null and
			// SetStatic throws.
			SetStatic(typeof(ServiceLocator), "initialized", false);
			SetStatic(typeof(ServiceLocator), "instance", null);
			SetStatic(typeof(GameState), "<Instance>k__BackingField", null);
			SetStatic(typeof(Zaltarex.UI.UIManager), "OnBackButton", null);
			SetStatic(typeof(Product.Gameplay.Entities.EntitiesController), "OnDoneWithEntity", null);
			// The "N" format gives 32 hex digits with no hyphens, so each call gets an empty
			// folder. Passing an earlier path instead lets a test relaunch over the saved files.
			Application.persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			// A fixed seed makes UnityEngine.Random draws repeat from run to run.
			UnityEngine.Random.InitState(1);
			foreach (var type in new[] { typeof(IronSourceEvents), typeof(Zaltarex.Advertising.Ads), typeof(Zaltarex.Advertising.SupersonicAdsProvider) }) ClearStatics(type);
			IronSource.Reset();
		}

		/// <summary>Static state the engine would lose with the process: handlers, flags, singletons.</summary>
		static void ClearStatics(Type type)
		{
			foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			{
				// Readonly and const fields are left as they are. Value types get their default,
				// so an int becomes 0 and a bool false. Reference fields, including event
				// handlers, become null.
				if (!field.IsInitOnly && !field.IsLiteral) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
		}

		static void SetStatic(Type type, string field, object value)
		{
			type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
		}

		public static T Asset<T>(params object[] fields) where T : ScriptableObject
		{
			var asset = ScriptableObject.CreateInstance<T>();
			// Arguments come as name/value pairs. For example, ("services", arr) sets services to
			// arr. An odd count throws at fields[i + 1].
			for (var i = 0; i < fields.Length; i += 2) PlayerLoop.SetField(asset, (string)fields[i], fields[i + 1]);
			return asset;
		}

		public static ServiceLocator.Service Service<T>(ScriptableObject reference, ScriptableObject mock = null, bool useMock = false)
		{
			// The type is stored by its assembly-qualified name.
			return new ServiceLocator.Service { reference = reference, mockReference = mock, useMock = useMock, storedType = typeof(T).AssemblyQualifiedName };
		}

		/// <summary>The loading scene: GameController with its locator and assets, Loading with its tip box. The game scene holds a second GameController.</summary>
		public static Booted Boot(ZaltarexScriptableObject[] assets, ServiceLocator.Service[] services = null, float minLoadingTime = 0f, Action buildGameScene = null)
		{
			var booted = new Booted();
			// Runs on every load of the game scene, so GameSceneLoads counts reloads.
			PlayerLoop.AddScene(GameScene, () =>
			{
				booted.GameSceneLoads++;
				new GameObject("GameController", typeof(GameController));
				if (buildGameScene != null) buildGameScene();
			});
			var root = new GameObject("Loading");
			root.SetActive(false);
			booted.Tip = new GameObject("Tip").AddComponent<Text>();
			booted.Tip.transform.SetParent(root.transform);
			booted.Loading = root.AddComponent<RecordingLoading>();
			PlayerLoop.SetField(booted.Loading, "loadedScene", GameScene);
			PlayerLoop.SetField(booted.Loading, "loadingTipTextBox", booted.Tip);
			PlayerLoop.SetField(booted.Loading, "minLoadingTime", minLoadingTime);
			PlayerLoop.SetField(booted.Loading, "loadingTips", new[] { "first", "second", "third" });
			booted.Controller = root.AddComponent<GameController>();
			PlayerLoop.SetField(booted.Controller, "loadingScript", booted.Loading);
			// With no services given, the locator gets an empty array.
			PlayerLoop.SetField(booted.Controller, "serviceLocator", Asset<ServiceLocator>("services", services ?? new ServiceLocator.Service[0]));
			PlayerLoop.SetField(booted.Controller, "scriptableObjects", assets);
			root.SetActive(true);
			return booted;
		}

		public static Booted BootAndLoad(params ZaltarexScriptableObject[] assets)
		{
			var booted = Boot(assets);
			RunUntil(() => GameController.Instance.IsGameLoaded);
			return booted;
		}

		/// <summary>Steps frames until the condition holds; fails after the given seconds of game time.</summary>
		public static void RunUntil(Func<bool> condition, float seconds = 30f)
		{
			// The deadline is in unscaled time. If the condition already holds, the loop returns
			// without stepping.
			var end = Time.unscaledTime + seconds;
			while (!condition())
			{
				Assert.True(Time.unscaledTime < end, "timed out");
				PlayerLoop.Step();
			}
		}
	}

	public class Booted
	{
		public GameController Controller;
		public RecordingLoading Loading;
		public Text Tip;
		public int GameSceneLoads;
	}

	public class RecordingLoading : Loading
	{
		/// <summary>
		/// Keeps every value passed to OnProgress, in order.
		/// </summary>
		public readonly List<float> Progress = new List<float>();

		protected override void OnProgress(float progress)
		{
			Progress.Add(progress);
		}
	}

	/// <summary>Keeps every message it is handed.</summary>
	public class Inbox : IMessageHandler
	{
		public readonly List<object> Messages = new List<object>();

		public void OnMessage<T>(T message) where T : class
		{
			// The message is stored as object, so tests cast it back to its type.
			Messages.Add(message);
		}
	}
}
