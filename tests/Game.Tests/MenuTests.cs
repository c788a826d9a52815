using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zaltarex;
using Zaltarex.Audio;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.UI.Messages;
using Zaltarex.UX;

namespace Game.Tests
{
	public class Ping { public static readonly Ping instance = new Ping(); }
	public class Pong { public static readonly Pong instance = new Pong(); }
	public class PingGenerator : MessageGeneratorNoParameters<Ping> {}
	public class PongGenerator : MessageGeneratorNoParameters<Pong> {}

	public class RecordingView : UIView
	{
		public int Inits, Draws;
		public override void OneTimeInitialization() { Inits++; }
		public override void Draw(object message) { Draws++; }
	}

	public class Gate : ShouldDrawBase
	{
		public bool allow = true;
		public override bool ShouldDraw(object message = null) { return allow; }
	}

	/// <summary>The game scene's UI: a canvas with the two UI managers and an audio manager, and menu prefabs registered under Resources "Menus/".</summary>
	public static class UIKit
	{
		static Transform prefabs;
		public static AudioSource Sound;
		public static AudioClip Click;

		/// <summary>An inactive copy source, as a prefab asset is: it never wakes, its copies do.</summary>
		public static GameObject Prefab(string path, params Type[] components)
		{
			if (prefabs == null)
			{
				var holder = new GameObject("Prefabs");
				holder.SetActive(false);
				UnityEngine.Object.DontDestroyOnLoad(holder);
				prefabs = holder.transform;
			}
			var go = new GameObject(path.Split('/').Last(), components);
			go.transform.SetParent(prefabs);
			PlayerLoop.AddResource(path, go);
			return go;
		}

		public static GameObject Menu(string name, params Type[] components)
		{
			return Prefab("Menus/" + name, new[] { typeof(RectTransform), typeof(MessagesHub), typeof(RootUIController), typeof(UIController) }.Concat(components).ToArray());
		}

		public static GameObject Child(GameObject parent, string name, params Type[] components)
		{
			var go = new GameObject(name, components);
			go.transform.SetParent(parent.transform);
			return go;
		}

		public static void Scene()
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
			((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
			var ui = new GameObject("UI");
			ui.SetActive(false);
			PlayerLoop.SetField(ui.AddComponent<MVCUIManager>(), "canvas", canvas.GetComponent<Canvas>());
			ui.AddComponent<UIManager>().canvas = canvas.GetComponent<Canvas>();
			Sound = ui.AddComponent<AudioSource>();
			Click = new AudioClip { name = "click" };
			var audio = ui.AddComponent<AudioManager>();
			PlayerLoop.SetField(audio, "soundSource", Sound);
			PlayerLoop.SetField(audio, "musicSource", ui.AddComponent<AudioSource>());
			PlayerLoop.SetField(audio, "clickSound", Click);
			ui.SetActive(true);
		}

		/// <summary>Boots to the game scene with the main menu registered; the inbox hears every global message.</summary>
		public static Inbox Boot(ZaltarexScriptableObject[] assets = null)
		{
			var inbox = new Inbox();
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(inbox);
			if (Resources.Load("Menus/MainMenu") == null) Menu("MainMenu");
			World.Boot(assets ?? new ZaltarexScriptableObject[0], buildGameScene: Scene);
			World.RunUntil(() => GameController.Instance.IsGameLoaded);
			return inbox;
		}

		public static GameObject Root(string name)
		{
			RootUIController root;
			return MVCUIManager.Instance.rootUiByName.TryGetValue(name, out root) ? root.gameObject : null;
		}

		/// <summary>"+Name" for each root UI shown, "-Name" for each hidden, in order.</summary>
		public static string[] Screens(this Inbox inbox)
		{
			return inbox.Messages.Select(m => m is RootUIShownMessage ? "+" + ((RootUIShownMessage)m).UIName
				: m is RootUIHiddenMessage ? "-" + ((RootUIHiddenMessage)m).UIName : null).Where(s => s != null).ToArray();
		}
	}

	public class MenuTests
	{
		public MenuTests() { World.Fresh(); }

		[Fact]
		public void After_loading_the_main_menu_shows_then_menus_swap_and_popups_stack_and_close()
		{
			foreach (var name in new[] { "GunsMenu", "PausePopup", "SettingsPopup" }) UIKit.Menu(name);
			var inbox = UIKit.Boot();
			Assert.Equal(new[] { "+MainMenu" }, inbox.Screens());

			var ui = UIManager.instance;
			ui.ToggleMenu("GunsMenu");
			PlayerLoop.Step();
			Assert.False(UIKit.Root("MainMenu").activeSelf);
			Assert.True(UIKit.Root("GunsMenu").activeSelf);

			ui.ShowPopup("PausePopup", null, false);
			ui.ShowPopup("SettingsPopup", null, false);
			Assert.Equal(new[] { "PausePopup", "SettingsPopup" }, ui.popups);
			Assert.True(ui.HideLastPopup());
			PlayerLoop.Step();
			Assert.False(UIKit.Root("SettingsPopup").activeSelf);

			ui.DisableInput(false);
			PlayerLoop.PressKey(KeyCode.Escape);
			PlayerLoop.Step();
			Assert.True(ui.InputDisabled);
			Assert.Equal(new[] { "PausePopup" }, ui.popups);
			ui.EnableInput(false);
			PlayerLoop.PressKey(KeyCode.Escape);
			PlayerLoop.Step();
			Assert.Empty(ui.popups);
			Assert.False(ui.HideLastPopup());
			Assert.Equal(new[] { "+MainMenu", "-MainMenu", "+GunsMenu", "+PausePopup", "+SettingsPopup", "-SettingsPopup", "-PausePopup" }, inbox.Screens());
		}

		[Fact]
		public void A_root_UI_is_shown_by_message_initialised_once_refreshed_with_its_parameters_and_hidden_next_frame()
		{
			var popup = UIKit.Menu("StatsPopup", typeof(RecordingView), typeof(RootUIModel));
			UIKit.Menu("DailyGiftPopup", typeof(RecordingView));
			var inbox = UIKit.Boot();
			var hub = GlobalMessagesHub.Instance;

			hub.Dispatch(new RequestShowUIMessage("StatsPopup", new UIParameters { { "stage", 3 } }));
			hub.Dispatch(new RequestShowUIMessage("StatsPopup"));
			var root = UIKit.Root("StatsPopup");
			var view = root.GetComponent<RecordingView>();
			Assert.Equal(1, view.Inits);
			Assert.Equal(2, view.Draws);
			Assert.Null(root.GetComponent<RootUIModel>().Parameters);
			Assert.Equal(new[] { "+StatsPopup", "+StatsPopup" }, inbox.Screens().Skip(1));

			hub.Dispatch(new RequestShowUIMessage("StatsPopup", new UIParameters { { "stage", 3 } }));
			Assert.Equal(3, root.GetComponent<RootUIModel>().Parameters["stage"]);
			hub.Dispatch(new RequestHideUIMessage("StatsPopup"));
			hub.Dispatch(new RequestShowUIMessage("StatsPopup"));
			PlayerLoop.Step();
			Assert.True(root.activeSelf);
			hub.Dispatch(new RequestHideUIMessage("StatsPopup"));
			Assert.True(root.activeSelf);
			PlayerLoop.Step();
			Assert.False(root.activeSelf);

			hub.Dispatch(new RequestLoadUIAsyncMessage("DailyGiftPopup"));
			hub.Dispatch(new RequestShowUIMessage("DailyGiftPopup"));
			Assert.Null(UIKit.Root("DailyGiftPopup"));
			World.RunUntil(() => inbox.Messages.OfType<UILoadedAsyncMessage>().Any(m => m.UIName == "DailyGiftPopup"));
			var loaded = UIKit.Root("DailyGiftPopup");
			Assert.False(loaded.activeSelf);
			Assert.Equal(1, loaded.GetComponent<RecordingView>().Inits);
			Assert.Equal(0, loaded.GetComponent<RecordingView>().Draws);
		}

		[Fact]
		public void A_node_draws_only_when_every_should_draw_allows_and_a_hide_message_hides_it()
		{
			var menu = UIKit.Menu("StatsPopup");
			var panel = UIKit.Child(menu, "Panel", typeof(UIController), typeof(RecordingView), typeof(Gate), typeof(Gate));
			PlayerLoop.SetField(panel.GetComponent<UIController>(), "hideMessages", new UnityEngine.Object[] { ScriptableObject.CreateInstance<PingGenerator>() });
			UIKit.Boot();
			var hub = GlobalMessagesHub.Instance;

			hub.Dispatch(new RequestShowUIMessage("StatsPopup"));
			var node = UIKit.Root("StatsPopup").transform.Find("Panel").gameObject;
			var view = node.GetComponent<RecordingView>();
			Assert.True(node.activeSelf);
			Assert.Equal(1, view.Draws);

			node.GetComponents<Gate>()[1].allow = false;
			hub.Dispatch(new RequestShowUIMessage("StatsPopup"));
			Assert.False(node.activeSelf);
			Assert.Equal(1, view.Draws);

			node.GetComponents<Gate>()[1].allow = true;
			hub.Dispatch(new RequestShowUIMessage("StatsPopup"));
			Assert.True(node.activeSelf);
			Assert.Equal(2, view.Draws);

			hub.Dispatch(Ping.instance);
			Assert.False(node.activeSelf);
			Assert.True(UIKit.Root("StatsPopup").activeSelf);
		}

		[Fact]
		public void A_click_plays_its_sound_and_vibration_reports_itself_and_dispatches_its_messages_and_cached_ones()
		{
			var menu = UIKit.Menu("GunsMenu", typeof(MessagesCacher));
			PlayerLoop.SetField(menu.GetComponent<MessagesCacher>(), "messages", new UnityEngine.Object[] { ScriptableObject.CreateInstance<PongGenerator>() });
			var button = UIKit.Child(menu, "Buy", typeof(RectTransform), typeof(Button), typeof(ButtonClickView));
			var inbox = UIKit.Boot();
			UIManager.instance.ToggleMenu("GunsMenu");
			var buy = UIKit.Root("GunsMenu").transform.Find("Buy").gameObject;
			PlayerLoop.SetField(buy.GetComponent<ButtonClickView>(), "clickedMessages",
				new UnityEngine.Object[] { ScriptableObject.CreateInstance<PingGenerator>(), UIKit.Root("GunsMenu").GetComponent<MessagesCacher>() });
			NativeHaptics.Played.Clear();
			inbox.Messages.Clear();

			PointerInput.Click(buy);
			PointerInput.Click(buy);

			Assert.Equal(new[] { UIKit.Click, UIKit.Click }, UIKit.Sound.OneShots);
			Assert.Equal(new[] { (int)Vibration.SHARP_CLICK_100, (int)Vibration.SHARP_CLICK_100 }, NativeHaptics.Played);
			Assert.Equal("GunsMenu.Buy", Fabric.Crashlytics.Crashlytics.Keys["last_click"]);
			Assert.Equal(new object[] { Ping.instance, Pong.instance, Ping.instance, Pong.instance }, inbox.Messages);
		}
	}
}
