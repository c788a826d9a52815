// The start: does the engine's part for the game. It builds the loading scene, registers the game scene,
// runs the player loop and feeds the player's input from stdin, one line each:
//   tap X Y        a touch at a screen point
//   MessageName    a message class, dispatched as a button would (one with data from the generator its button holds)
//   wait SECONDS   let the game run
//   quit
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.UI.Messages;

static class Program
{
	const string GameSceneName = "Game";

	static int Main()
	{
		var failures = 0;
		Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) failures++; };
		var scene = new GameScene();
		PlayerLoop.SetField(scene.Settings, "coinMonsterChance", 1f);
		BuildLoadingScene(scene);
		PlayerLoop.AddScene(GameSceneName, () =>
		{
			Console.WriteLine("Game scene loaded.");
			new GameObject("GameController", typeof(GameController));
			GameScene.BuildUI().SetActive(true);
			scene.Build();
			Social.BuildGameScene();
			Economy.BuildGameScene(scene.CoinGuns);
		});
		RegisterMenus();

		for (var i = 0; i < 600 && !GameController.Instance.IsGameLoaded; i++) PlayerLoop.Step();
		if (!GameController.Instance.IsGameLoaded)
		{
			Console.WriteLine("The game did not load.");
			return 1;
		}

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine("> " + line);
			if (words[0] == "quit") break;
			if (words[0] == "wait") PlayerLoop.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
			else if (words[0] == "tap") Tap(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
			else Dispatch(words[0]);
			PlayerLoop.Step();
		}
		PlayerLoop.Quit();
		Console.WriteLine("Bye.");
		return failures == 0 ? 0 : 1;
	}

	static void BuildLoadingScene(GameScene scene)
	{
		var serviceLocator = ScriptableObject.CreateInstance<ServiceLocator>();
		PlayerLoop.SetField(serviceLocator, "services", scene.Services().Concat(Economy.Services()).ToArray());

		var root = new GameObject("Loading");
		root.SetActive(false);
		var tip = new GameObject("Tip").AddComponent<Text>();
		tip.transform.SetParent(root.transform);
		var loading = root.AddComponent<ConsoleLoading>();
		PlayerLoop.SetField(loading, "loadedScene", GameSceneName);
		PlayerLoop.SetField(loading, "loadingTipTextBox", tip);
		PlayerLoop.SetField(loading, "minLoadingTime", 1f);
		PlayerLoop.SetField(loading, "loadingTips", new[] { "Tap to shoot the monsters.", "Don't shoot the blobs!", "Beat the boss to win its gun." });
		var controller = root.AddComponent<GameController>();
		PlayerLoop.SetField(controller, "loadingScript", loading);
		PlayerLoop.SetField(controller, "serviceLocator", serviceLocator);
		PlayerLoop.SetField(controller, "scriptableObjects", new ZaltarexScriptableObject[]
		{
			ScriptableObject.CreateInstance<InternetConnectionChecker>(),
		}.Concat(scene.Assets()).Concat(Economy.Assets(scene.CoinGuns)).Concat(Social.Assets()).Concat(new AdsAssets().Assets()).ToArray());
		Economy.BuildLoadingScene();
		root.SetActive(true);
		GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(new MessagePrinter());
	}

	static void Tap(float x, float y)
	{
		var hit = PlayerLoop.Touch(x, y);
		Console.WriteLine(hit == null ? "Nothing there to touch." : "Touched " + hit.name + ".");
	}

	/// <summary>Every menu and popup is a bare root under Resources "Menus/", with the components the managers look up.
	/// The prefabs sit under an inactive holder, so they never wake; their copies do.</summary>
	static void RegisterMenus()
	{
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(prefabs);
		foreach (var menu in Enum.GetNames(typeof(Zaltarex.UI.Menu)).Skip(1))
		{
			var root = new GameObject(menu, typeof(RectTransform), typeof(MessagesHub), typeof(MenuController), typeof(UIController), typeof(ZaltarexMenu));
			root.transform.SetParent(prefabs.transform);
			PlayerLoop.AddResource("Menus/" + menu, root);
		}
	}

	static void Dispatch(string messageName)
	{
		var type = typeof(GameController).Assembly.GetTypes().FirstOrDefault(t => t.Name == messageName && t.IsClass && !t.IsAbstract);
		if (type == null)
		{
			Console.WriteLine("No message called " + messageName + ".");
			return;
		}
		var shared = type.GetField("instance", BindingFlags.Public | BindingFlags.Static);
		object message;
		if (shared != null) message = shared.GetValue(null);
		else if (type.GetConstructor(Type.EmptyTypes) != null) message = Activator.CreateInstance(type);
		else
		{
			// A message with data comes from the generator a button holds, as the button would send it.
			var button = Economy.Buttons.FirstOrDefault(generator => generator.GetMessageType() == type);
			if (button == null)
			{
				Console.WriteLine("No button sends " + messageName + ".");
				return;
			}
			message = button.New();
		}
		GlobalMessagesHub.Instance.Dispatch(message);
	}

	class ConsoleLoading : Loading
	{
		protected override void Start()
		{
			base.Start();
			Console.WriteLine("Tip: " + GetComponentInChildren<Text>().text);
		}

		protected override void OnProgress(float progress)
		{
			Console.WriteLine("Loading " + Mathf.RoundToInt(progress * 100) + "%");
		}
	}

	class MessagePrinter : IMessageHandler
	{
		public void OnMessage<T>(T message) where T : class
		{
			if (message is RootUIShownMessage) Console.WriteLine("Shown: " + ((RootUIShownMessage)(object)message).UIName);
			else if (message is RootUIHiddenMessage) Console.WriteLine("Hidden: " + ((RootUIHiddenMessage)(object)message).UIName);
			else Console.WriteLine("Message: " + message.GetType().Name);
		}
	}
}
