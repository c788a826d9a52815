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
	/// <summary>
	/// Each message class has one shared instance, and the tests compare messages against that
	/// instance by reference.
	/// </summary>
	public class Ping { public static readonly Ping instance = new Ping(); }
	public class Pong { public static readonly Pong instance = new Pong(); }
	/// <summary>
	/// These generator assets are listed in clicked, hide and cached message fields, and they
	/// produce Ping or Pong.
	/// </summary>
	public class PingGenerator : MessageGeneratorNoParameters<Ping> {}
	public class PongGenerator : MessageGeneratorNoParameters<Pong> {}

	public class RecordingView : UIView
	{
		/// <summary>
		/// Counts one-time initialisations and draws, so the tests can tell first showings apart
		/// from redraws.
		/// </summary>
		public int Inits, Draws;
		public override void OneTimeInitialization() { Inits++; }
		public override void Draw(object message) { Draws++; }
	}

	public class Gate : ShouldDrawBase
	{
		public bool allow = true;
		/// <summary>
		/// The node draws only while allow is true; the third test turns one of two gates off.
		/// </summary>
		public override bool ShouldDraw(object message = null) { return allow; }
	}

	/// <summary>The game scene's UI: a canvas with the two UI managers and an audio manager, and menu prefabs registered under Resources "Menus/".</summary>
	public static class UIKit
	{
		/// <summary>
		/// The inactive holder shared by every prefab. It is created on first use and kept across
		/// scene loads.
		/// </summary>
		static Transform prefabs;
		/// <summary>
		/// Kept static so click tests can compare the clips played against the click clip.
		/// </summary>
		public static AudioSource Sound;
		public static AudioClip Click;

		/// <summary>An inactive copy source, as a prefab asset is: it never wakes, its copies do.</summary>
		public static GameObject Prefab(string path, params Type[] components)
		{
			// The holder is inactive, so components added to a prefab do not wake. Only the copies
			// made from it do.
			if (prefabs == null)
			{
				var holder = new GameObject("Prefabs");
				holder.SetActive(false);
				UnityEngine.Object.DontDestroyOnLoad(holder);
				prefabs = holder.transform;
			}
			// The object is named after the last path segment, so "Menus/GunsMenu" becomes
			// "GunsMenu".
			var go = new GameObject(path.Split('/').Last(), components);
			go.transform.SetParent(prefabs);
			PlayerLoop.AddResource(path, go);
			return go;
		}

		public static GameObject Menu(string name, params Type[] components)
		{
			// Every menu root gets a RectTransform, a MessagesHub, a RootUIController and a
			// UIController, followed by any extra components.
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
			// The AudioManager's sources and click clip are set by reflection before the UI object
			// is activated.
			var ui = GameScene.BuildUI();
			Sound = ui.AddComponent<AudioSource>();
			Click = new AudioClip { name = "click" };
			var audio = ui.AddComponent<AudioManager>();
			PlayerLoop.SetField(audio, "soundSource", Sound);
			PlayerLoop.SetField(audio, "musicSource", ui.AddComponent<AudioSource>());
			PlayerLoop.SetField(audio, "clickSound", Click);
			ui.SetActive(true);
		}

		/// <summary>Boots to the game scene with the main menu registered; the inbox hears every global message.</summary>
		public static Inbox Boot(ZaltarexScriptableObject[] assets = null, Action buildScene = null)
		{
			var inbox = new Inbox();
			// The inbox is subscribed before the boot, so it hears the main menu's first
			// "+MainMenu" show.
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(inbox);
			// Registers a plain main menu only if the test has not already registered its own.
			if (Resources.Load("Menus/MainMenu") == null) Menu("MainMenu");
			World.Boot(assets ?? new ZaltarexScriptableObject[0], buildGameScene: () => { Scene(); if (buildScene != null) buildScene(); });
			World.RunUntil(() => GameController.Instance.IsGameLoaded);
			return inbox;
		}

		public static GameObject Root(string name)
		{
			RootUIController root;
			// Returns null while a root UI has not been loaded, which the async loading test
			// relies on.
			return MVCUIManager.Instance.rootUiByName.TryGetValue(name, out root) ? root.gameObject : null;
		}

		/// <summary>"+Name" for each root UI shown, "-Name" for each hidden, in order.</summary>
		public static string[] Screens(this Inbox inbox)
		{
			// Other message types map to null and are filtered out.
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
			// The menu swap shows up in the active flags only after a player-loop step.
			PlayerLoop.Step();
			Assert.False(UIKit.Root("MainMenu").activeSelf);
			Assert.True(UIKit.Root("GunsMenu").activeSelf);

			ui.ShowPopup("PausePopup", null, false);
			ui.ShowPopup("SettingsPopup", null, false);
			// Popups stack in the order they were shown, and HideLastPopup removes the most recent
			// one.
			Assert.Equal(new[] { "PausePopup", "SettingsPopup" }, ui.popups);
			Assert.True(ui.HideLastPopup());
			PlayerLoop.Step();
			Assert.False(UIKit.Root("SettingsPopup").activeSelf);

			// While input is disabled, Escape closes nothing. After input is enabled again, Escape
			// closes the remaining pause popup. HideLastPopup then returns false because the stack
			// is empty.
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
			// A second show of a UI that is already loaded draws it again without initialising it
			// again. The show without parameters leaves the model's Parameters null.
			hub.Dispatch(new RequestShowUIMessage("StatsPopup"));
			var root = UIKit.Root("StatsPopup");
			var view = root.GetComponent<RecordingView>();
			Assert.Equal(1, view.Inits);
			Assert.Equal(2, view.Draws);
			Assert.Null(root.GetComponent<RootUIModel>().Parameters);
			Assert.Equal(new[] { "+StatsPopup", "+StatsPopup" }, inbox.Screens().Skip(1));

			hub.Dispatch(new RequestShowUIMessage("StatsPopup", new UIParameters { { "stage", 3 } }));
			Assert.Equal(3, root.GetComponent<RootUIModel>().Parameters["stage"]);
			// A hide followed by a show in the same frame leaves the root active after the step.
			hub.Dispatch(new RequestHideUIMessage("StatsPopup"));
			hub.Dispatch(new RequestShowUIMessage("StatsPopup"));
			PlayerLoop.Step();
			Assert.True(root.activeSelf);
			hub.Dispatch(new RequestHideUIMessage("StatsPopup"));
			// A hide on its own takes effect only on the next step.
			Assert.True(root.activeSelf);
			PlayerLoop.Step();
			Assert.False(root.activeSelf);

			hub.Dispatch(new RequestLoadUIAsyncMessage("DailyGiftPopup"));
			// The show request is sent while the UI is still loading, so there is no root yet.
			hub.Dispatch(new RequestShowUIMessage("DailyGiftPopup"));
			Assert.Null(UIKit.Root("DailyGiftPopup"));
			World.RunUntil(() => inbox.Messages.OfType<UILoadedAsyncMessage>().Any(m => m.UIName == "DailyGiftPopup"));
			var loaded = UIKit.Root("DailyGiftPopup");
			// Once loaded, the root is inactive, initialised once and never drawn, so the earlier
			// show request did not apply to it.
			Assert.False(loaded.activeSelf);
			Assert.Equal(1, loaded.GetComponent<RecordingView>().Inits);
			Assert.Equal(0, loaded.GetComponent<RecordingView>().Draws);
		}

		[Fact]
		public void A_node_draws_only_when_every_should_draw_allows_and_a_hide_message_hides_it()
		{
			var menu = UIKit.Menu("StatsPopup");
			var panel = UIKit.Child(menu, "Panel", typeof(UIController), typeof(RecordingView), typeof(Gate), typeof(Gate));
			// The panel's hide list holds a PingGenerator, so a Ping hides the panel.
			PlayerLoop.SetField(panel.GetComponent<UIController>(), "hideMessages", new UnityEngine.Object[] { ScriptableObject.CreateInstance<PingGenerator>() });
			UIKit.Boot();
			var hub = GlobalMessagesHub.Instance;

			hub.Dispatch(new RequestShowUIMessage("StatsPopup"));
			var node = UIKit.Root("StatsPopup").transform.Find("Panel").gameObject;
			var view = node.GetComponent<RecordingView>();
			Assert.True(node.activeSelf);
			Assert.Equal(1, view.Draws);

			node.GetComponents<Gate>()[1].allow = false;
			// With either gate refusing, a show deactivates the node and skips its draw; the draw
			// count stays 1.
			hub.Dispatch(new RequestShowUIMessage("StatsPopup"));
			Assert.False(node.activeSelf);
			Assert.Equal(1, view.Draws);

			node.GetComponents<Gate>()[1].allow = true;
			hub.Dispatch(new RequestShowUIMessage("StatsPopup"));
			Assert.True(node.activeSelf);
			Assert.Equal(2, view.Draws);

			hub.Dispatch(Ping.instance);
			Assert.False(node.activeSelf);
			// The Ping hides only the panel node; the menu root stays active.
			Assert.True(UIKit.Root("StatsPopup").activeSelf);
		}

		[Fact]
		public void A_click_plays_its_sound_and_vibration_reports_itself_and_dispatches_its_messages_and_cached_ones()
		{
			var menu = UIKit.Menu("GunsMenu", typeof(MessagesCacher));
			// The menu root caches Pong through its MessagesCacher.
			PlayerLoop.SetField(menu.GetComponent<MessagesCacher>(), "messages", new UnityEngine.Object[] { ScriptableObject.CreateInstance<PongGenerator>() });
			var button = UIKit.Child(menu, "Buy", typeof(RectTransform), typeof(Button), typeof(ButtonClickView));
			var inbox = UIKit.Boot();
			UIManager.instance.ToggleMenu("GunsMenu");
			var buy = UIKit.Root("GunsMenu").transform.Find("Buy").gameObject;
			// The button's clicked messages are set on the loaded copy so they can point to that
			// copy's MessagesCacher.
			PlayerLoop.SetField(buy.GetComponent<ButtonClickView>(), "clickedMessages",
				new UnityEngine.Object[] { ScriptableObject.CreateInstance<PingGenerator>(), UIKit.Root("GunsMenu").GetComponent<MessagesCacher>() });
			// Both records are cleared so that only what the two clicks produce is counted.
			NativeHaptics.Played.Clear();
			inbox.Messages.Clear();

			PointerInput.Click(buy);
			PointerInput.Click(buy);

			Assert.Equal(new[] { UIKit.Click, UIKit.Click }, UIKit.Sound.OneShots);
			Assert.Equal(new[] { (int)Vibration.SHARP_CLICK_100, (int)Vibration.SHARP_CLICK_100 }, NativeHaptics.Played);
			// The last-click key combines the root's name and the button's name.
			Assert.Equal("GunsMenu.Buy", Fabric.Crashlytics.Crashlytics.Keys["last_click"]);
			// Each click dispatches the generated Ping and then the cached Pong.
			Assert.Equal(new object[] { Ping.instance, Pong.instance, Ping.instance, Pong.instance }, inbox.Messages);
		}
	
		[Fact]
		public void An_interstitial_popup_waits_for_its_trigger_count_then_shows_between_menus()
		{
			var main = UIKit.Menu("MainMenu", typeof(ZaltarexMenu), typeof(InterstitialPopupChooser));
			foreach (var name in new[] { "GunsMenu", "InterstitialPopupMenu", "RateUsPopup" }) UIKit.Menu(name);
			var inbox = UIKit.Boot(buildScene: () =>
			{
				var popups = new GameObject("Interstitials").AddComponent<GameInterstitialPopups>();
				// The rate-us popup is set with a first-time trigger count of 2, a gap of 3
				// between showings, and to appear after leaving MainMenu.
				popups.popups = new[] { new InterstitialPopups.Popup { popup = "RateUsPopup", triggersForFirstTime = 2, triggersBetweenOccurrences = 3,
					menuList = new[] { "MainMenu" }, showAfterMenuInList = true, _parameters = new InterstitialPopups.StringKeyValuePair[0] } };
			});
			var ui = UIManager.instance;
			ui.ToggleMenu("GunsMenu");
			Assert.Equal("GunsMenu", ui.currentMenu);

			// With Games at 2, leaving MainMenu for GunsMenu first opens InterstitialPopupMenu
			// with the rate-us popup. Hiding that popup continues to GunsMenu.
			GameState.Games = 2;
			ui.ToggleMenu("MainMenu");
			ui.ToggleMenu("GunsMenu");
			Assert.Equal("InterstitialPopupMenu", ui.currentMenu);
			Assert.Equal(new[] { "RateUsPopup" }, ui.popups);
			ui.HideLastPopup();
			Assert.Equal("GunsMenu", ui.currentMenu);

			// With Games at 3 the popup is not shown again, and GunsMenu opens directly.
			GameState.Games = 3;
			ui.ToggleMenu("MainMenu");
			ui.ToggleMenu("GunsMenu");
			Assert.Equal("GunsMenu", ui.currentMenu);
			Assert.Equal(new[] { "+MainMenu", "-MainMenu", "+GunsMenu", "-GunsMenu", "+MainMenu", "-MainMenu", "+InterstitialPopupMenu", "+RateUsPopup",
				"-RateUsPopup", "-InterstitialPopupMenu", "+GunsMenu" }, inbox.Screens().Take(11));
		}

		[Fact]
		public void The_having_fun_popup_shows_after_its_menu_closes_once_enough_items_are_unlocked_and_then_waits_its_interval()
		{
			foreach (var name in new[] { "GameOverMenu", "HavingFunPopup" }) UIKit.Menu(name);
			// The controller shows the having-fun popup after GameOverMenu closes, once at least
			// one item is unlocked.
			var controller = World.Asset<Product.UI.InterstitialPopupsController>("ShowHavingFunAfterMenu", "GameOverMenu", "unlockedItemsToFirstHavingFun", 1);
			UIKit.Boot(new ZaltarexScriptableObject[] { controller });
			var ui = UIManager.instance;
			GameState.Games = 5;
			ui.ToggleMenu("GameOverMenu");
			ui.ToggleMenu("MainMenu");
			// With no unlocked items, closing the game-over menu shows no popup.
			Assert.Empty(ui.popups);

			GameState.Instance.UnlockedItems.Add("pistol");
			ui.ToggleMenu("GameOverMenu");
			ui.ToggleMenu("MainMenu");
			Assert.Equal(new[] { "HavingFunPopup" }, ui.popups);
			// The popup is shown, and the game it was shown in, 5, is stored.
			Assert.Equal(5u, GameState.Instance.LastGameHavingFunShown);

			// Game 24 is still within the popup's interval after game 5, so nothing shows.
			GameState.Games = 24;
			ui.ToggleMenu("GameOverMenu");
			ui.ToggleMenu("MainMenu");
			Assert.Empty(ui.popups);
		}

		[Fact]
		public void ShowInfo_opens_the_information_popup_and_its_answer_reaches_the_caller_and_closes_it()
		{
			var popup = UIKit.Menu("InformationPopup", typeof(InformationPopup));
			// Only the Yes button dismisses the popup itself.
			var yes = UIKit.Child(popup, "Yes", typeof(Button), typeof(ButtonClickOrderHandler), typeof(DismissPopupButton));
			var no = UIKit.Child(popup, "No", typeof(Button));
			popup.GetComponent<InformationPopup>().yesButton = yes.GetComponent<Button>();
			popup.GetComponent<InformationPopup>().noButton = no.GetComponent<Button>();
			UIKit.Boot();
			var answers = new List<InformationPopup.DialogResponse>();

			// ShowInfo pushes the information popup onto the popup stack. The answer from the Yes
			// button reaches the callback, and the popup leaves the stack.
			UIManager.instance.ShowInfo("Failed to connect.", callback: answers.Add);
			Assert.Equal(new[] { "InformationPopup" }, UIManager.instance.popups);
			PointerInput.Click(UIKit.Root("InformationPopup").transform.Find("Yes").gameObject);

			Assert.Equal(new[] { InformationPopup.DialogResponse.Yes }, answers);
			Assert.Empty(UIManager.instance.popups);
		}

		[Fact]
		public void A_hidden_click_only_overlay_shows_again_on_the_next_focus_with_its_extra_object()
		{
			var overlay = new GameObject("ClickOnlyHere", typeof(RectTransform));
			// The overlay is built while inactive, so its blocks and pointer are set before it
			// wakes.
			overlay.SetActive(false);
			var clickOnly = overlay.AddComponent<ClickOnlyHere>();
			Func<string, RectTransform> part = name => (RectTransform)UIKit.Child(overlay, name, typeof(RectTransform), typeof(Button)).transform;
			clickOnly.upperBlock = part("Upper");
			clickOnly.lowerBlock = part("Lower");
			clickOnly.leftBlock = part("Left");
			clickOnly.rightBlock = part("Right");
			clickOnly.pointer = (RectTransform)UIKit.Child(overlay, "Pointer", typeof(RectTransform), typeof(Image)).transform;
			clickOnly.pointerImageView = clickOnly.pointer.GetComponent<Image>();
			overlay.SetActive(true);
			var focus = new Rect(100, 200, 40, 20);
			clickOnly.FocusOn(null, focus, 0f, new Vector2(0.5f, 1f), false, false, null);
			PlayerLoop.Step();
			// The overlay is hidden after its first focus, so the second focus has to show it
			// again.
			clickOnly.Hide();

			var label = new GameObject("Label");
			// The extra object starts inactive. The second focus activates it and makes the
			// overlay its parent.
			label.SetActive(false);
			clickOnly.FocusOn(null, focus, 0f, new Vector2(0.5f, 1f), false, false, label);
			PlayerLoop.Step();

			Assert.True(overlay.activeSelf);
			Assert.True(label.activeSelf);
			Assert.Same(overlay.transform, label.transform.parent);
		}

		[Fact]
		public void A_tutorial_hint_shows_until_it_was_seen_and_not_again_even_after_a_restart()
		{
			var main = UIKit.Menu("MainMenu");
			var hint = UIKit.Child(main, "Hint", typeof(UIController), typeof(DrawIfTutorialShown));
			hint.GetComponent<DrawIfTutorialShown>().tutorialIds = new[] { "aim" };
			// With showIfTutorialShown false, the hint is drawn while the "aim" tutorial has not
			// been shown.
			hint.GetComponent<DrawIfTutorialShown>().showIfTutorialShown = false;
			var inbox = UIKit.Boot(new ZaltarexScriptableObject[] { World.Asset<MVCTutorialManager>() });
			Func<bool> hintShown = () => UIKit.Root("MainMenu").transform.Find("Hint").gameObject.activeSelf;
			Assert.True(hintShown());

			GlobalMessagesHub.Instance.Dispatch(new RequestShowTutorialUIMessage("aim"));
			Assert.Equal("aim", MVCTutorialManager.Instance.ShownTutorial);
			GlobalMessagesHub.Instance.Dispatch(new TutorialOverMessage("aim"));
			// The menu is toggled so the hint is drawn again after the tutorial ends, and it is
			// now hidden.
			UIManager.instance.ToggleMenu("MainMenu");
			Assert.False(hintShown());

			// Acts as a relaunch that keeps the saved data, with a new main menu prefab and hint.
			World.Fresh(Application.persistentDataPath);
			main = UIKit.Menu("MainMenu");
			var again = UIKit.Child(main, "Hint", typeof(UIController), typeof(DrawIfTutorialShown)).GetComponent<DrawIfTutorialShown>();
			again.tutorialIds = new[] { "aim" };
			again.showIfTutorialShown = false;
			inbox = UIKit.Boot(new ZaltarexScriptableObject[] { World.Asset<MVCTutorialManager>() });
			GlobalMessagesHub.Instance.Dispatch(new RequestShowTutorialUIMessage("aim"));
			// The seen tutorial is remembered across the relaunch: no tutorial starts and the hint
			// stays hidden.
			Assert.False(hintShown());
			Assert.Empty(inbox.Messages.OfType<TutorialStartedMessage>());
		}

		/// <summary>The guns menu with a horizontal snapping view of three pages, 500 apart.</summary>
		private static SnappingScrollView GunPages()
		{
			var menu = UIKit.Menu("GunsMenu");
			var scroll = UIKit.Child(menu, "Pages", typeof(RectTransform), typeof(UIController), typeof(SnappingScrollView));
			var content = UIKit.Child(scroll, "Content", typeof(RectTransform));
			var center = UIKit.Child(scroll, "Center", typeof(RectTransform));
			foreach (var page in new[] { "pistol", "shotgun", "laser" })
			{
				// Each anchor is placed at 500 × (children so far) − 500. Pistol is the first
				// child, at 0; shotgun is at 500; laser is at 1000.
				var anchor = UIKit.Child(content, page, typeof(RectTransform), typeof(ScrollViewAnchor));
				anchor.GetComponent<ScrollViewAnchor>().anchor = page;
				((RectTransform)anchor.transform).anchoredPosition = new Vector2(500 * content.transform.childCount - 500, 0);
			}
			var view = scroll.GetComponent<SnappingScrollView>();
			// The content and center transforms, and the horizontal setting, are set by reflection
			// before boot, so the loaded copy carries them.
			PlayerLoop.SetField(view, "content", content.transform);
			PlayerLoop.SetField(view, "center", center.transform);
			PlayerLoop.SetField(view, "isHorizontal", true);
			return view;
		}

		[Fact]
		public void A_snapping_scroll_view_settles_on_the_nearest_page_after_a_drag()
		{
			var view = GunPages();
			// A range of -1000 to 0 lets the content reach each page: 0 for pistol, -500 for
			// shotgun and -1000 for laser.
			PlayerLoop.SetField(view, "scrollRange", new Zaltarex.Utils.MathsUtils.FloatRange { min = -1000, max = 0 });
			var inbox = UIKit.Boot();
			UIManager.instance.ToggleMenu("GunsMenu");
			var pages = UIKit.Root("GunsMenu").transform.Find("Pages");
			var dragged = (RectTransform)pages.Find("Content");
			PlayerLoop.Step();

			// At -450 the content is 50 from shotgun's -500 and 450 from pistol's 0, so the view
			// must settle on shotgun.
			dragged.anchoredPosition = new Vector2(-450, 0);
			PointerInput.Drag(pages.gameObject, Vector2.zero, new Vector2(-10, 0));
			// Exactly one anchor change is reported during the drag.
			Assert.Single(inbox.Messages.OfType<AnchorChangedMessage>());
			PlayerLoop.Run(1f);

			Assert.Equal("shotgun", pages.GetComponent<SnappingScrollView>().CurrentAnchor);
			Assert.Equal(-500f, dragged.anchoredPosition.x, 3);
		}

		[Fact]
		public void A_slow_drag_on_a_view_centred_on_the_screen_stays_on_its_page()
		{
			var view = GunPages();
			PlayerLoop.SetField(view, "scrollToCenterOfCanvas", true);
			// With the view centred on the canvas, each page rests at 540 minus its anchor, so the
			// range runs from laser at -460 to pistol at 540.
			PlayerLoop.SetField(view, "scrollRange", new Zaltarex.Utils.MathsUtils.FloatRange { min = -460, max = 540 });
			UIKit.Boot();
			// A screen-space canvas sits at the middle of the screen.
			UIManager.instance.canvas.transform.position = new Vector3(540, 960, 0);
			UIManager.instance.ToggleMenu("GunsMenu");
			var pages = UIKit.Root("GunsMenu").transform.Find("Pages");
			pages.GetComponent<SnappingScrollView>().ScrollToAnchor("shotgun");
			PlayerLoop.Run(1f);
			// Shotgun at 500 rests at 540 − 500 = 40.
			Assert.Equal(40f, ((RectTransform)pages.Find("Content")).anchoredPosition.x, 3);

			// A drag of a single unit is too small to leave the page, so the content returns to
			// 40.
			PointerInput.Drag(pages.gameObject, Vector2.zero, new Vector2(-1, 0));
			PlayerLoop.Run(1f);

			Assert.Equal("shotgun", pages.GetComponent<SnappingScrollView>().CurrentAnchor);
			Assert.Equal(40f, ((RectTransform)pages.Find("Content")).anchoredPosition.x, 3);
		}

		[Fact]
		public void A_segmented_bar_fills_and_flashes_as_many_segments_as_the_progress_covers()
		{
			var bar = new GameObject("Bar");
			// The bar is built while inactive, so its segments are in place before it wakes.
			bar.SetActive(false);
			var segments = new[] { new GameObject("1", typeof(Animator)), new GameObject("2", typeof(Animator)), new GameObject("3", typeof(Animator)) };
			var progress = bar.AddComponent<AnimatedSegmentedProgressBar>();
			progress.segments = segments;
			bar.SetActive(true);
			// Progress of 2/3 covers two of the three segments.
			var oneThirdLeft = 1f / 3;

			progress.SetPercentProgressAnimated(1f - oneThirdLeft);

			Assert.Equal(new[] { true, true, false }, segments.Select(segment => segment.activeSelf));
			// The last covered segment, the second, gets the "highlight" parameter on its
			// animator.
			Assert.True(segments[1].GetComponent<Animator>().Parameters.ContainsKey(Animator.StringToHash("highlight")));
		}

		[Fact]
		public void A_recycling_list_left_with_no_items_keeps_running()
		{
			var errors = new List<string>();
			// Only exceptions are recorded; other log types are ignored.
			Application.LogCallback record = (text, stack, type) => { if (type == LogType.Exception) errors.Add(text); };
			Application.logMessageReceived += record;
			var list = new GameObject("List", typeof(RectTransform));
			list.SetActive(false);
			var scroller = list.AddComponent<UIHorizontalScroller>();
			scroller.target = (RectTransform)list.transform;
			// Three chunks sit at -100, 0 and 100, with index 1 and three items in the list.
			scroller.chunks = new[] { -100, 0, 100 }.Select(x =>
			{
				var chunk = (RectTransform)UIKit.Child(list, "Chunk", typeof(RectTransform)).transform;
				chunk.anchoredPosition = new Vector2(x, 0);
				return chunk;
			}).ToArray();
			scroller.index = 1;
			scroller.itemsCount = 3;
			list.SetActive(true);
			PlayerLoop.Step();

			// The used chunks are cut to zero, and the next step must log no exception.
			scroller.LimitUsedChunks(0);
			PlayerLoop.Step();
			Application.logMessageReceived -= record;

			Assert.Empty(errors);
		}
	}
}
