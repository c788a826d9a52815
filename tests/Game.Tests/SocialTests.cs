/*
 * Exercises social and engagement features by driving and inspecting the FB, NotificationsPlugin
 * and NativeShare classes. It covers login UI, share and invite, score posting, invitable friends,
 * profile pictures, local and remote notifications, the permission prompt, the daily reward,
 * comics, screen recording and cheat taps. The constructor wipes static state on the controller
 * types, because those statics outlive a single test. Click resolves a "menu/child" path and sends
 * a pointer click to the object it finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using Product;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zaltarex;
using Zaltarex.Config;
using Zaltarex.Engagement;
using Zaltarex.Engagement.Comics;
using Zaltarex.Engagement.Comics.UI;
using Zaltarex.Engagement.Screencast;
using Zaltarex.Engagement.Screencast.UI;
using Zaltarex.Engagement.UI;
using Zaltarex.InAppPurchase;
using Zaltarex.Messages;
using Zaltarex.Social;
using Zaltarex.Social.UI;
using Zaltarex.UI;
using Zaltarex.UI.Messages;

namespace Game.Tests
{
	/// <summary>Facebook, sharing, notifications, daily reward, comics, screen recording and cheats.</summary>
	public class SocialTests
	{
		public SocialTests()
		{
			EconomyTests.Fresh();
			FB.Reset();
			foreach (var type in new[] { typeof(FacebookController), typeof(FacebookLeaderboard), typeof(FacebookSocialActions), typeof(GameEngine), typeof(ComicsManager), typeof(ComicsConfig), typeof(ComicsPlayer) })
			{
				// Every static field that is neither readonly nor const gets its type's default: a
				// new zero value for value types, null for the rest. This drops instances and
				// event handlers left by earlier tests.
				foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Where(f => !f.IsInitOnly && !f.IsLiteral))
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
			typeof(FacebookUserDetails).GetField("OnPictureResponse", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			typeof(FacebookUserDetails).GetField("OnInvitableFriendsResponse", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			FacebookUserDetails.invitableFriends.Clear();
			NotificationsPlugin.Notifications.Clear();
			NotificationsPlugin.Cancelled.Clear();
			NativeShare.Shared.Clear();
		}

		static FacebookController Facebook()
		{
			// The permissions field holds only public_profile, which the login test later sees in
			// FB.Calls.
			return World.Asset<FacebookController>("permissions", new[] { "public_profile" });
		}

		static GameObject Click(string path)
		{
			// The first segment names the menu root, and the rest after the first '/' goes to
			// Transform.Find. For example, "MainMenu/Login" finds Login under MainMenu's root.
			// With no '/', IndexOf gives -1, so Substring(0) passes the whole path.
			var target = UIKit.Root(path.Split('/')[0]).transform.Find(path.Substring(path.IndexOf('/') + 1)).gameObject;
			PointerInput.Click(target);
			return target;
		}

		[Fact]
		public void Login_is_cancelled_here_a_signed_in_user_logs_in_the_login_UIs_redraw_and_logout_logs_out()
		{
			var menu = UIKit.Menu("MainMenu");
			UIKit.Child(menu, "Login", typeof(RectTransform), typeof(Button), typeof(Image), typeof(FacebookLoginButton));
			UIKit.Child(menu, "Connected", typeof(RectTransform), typeof(FacebookLoginUI)).GetComponent<FacebookLoginUI>().showIfLoggedIn = true;
			UIKit.Child(menu, "Connect for a reward", typeof(RectTransform), typeof(FacebookLoginUI), typeof(FacebookLoginPoller));
			UIKit.Menu("InformationPopup");
			UIKit.Boot(new ZaltarexScriptableObject[] { Facebook() });
			PlayerLoop.Step();
			var connected = UIKit.Root("MainMenu").transform.Find("Connected").gameObject;
			var offer = UIKit.Root("MainMenu").transform.Find("Connect for a reward").gameObject;
			Assert.False(connected.activeSelf);

			// With no user signed in, the click asks for read permissions, stays logged out and
			// shows InformationPopup.
			Click("MainMenu/Login");
			Assert.Equal("LogInWithReadPermissions public_profile", FB.Calls.Last());
			Assert.False(FacebookController.Instance.IsLoggedIn);
			Assert.Equal(new[] { "InformationPopup" }, UIManager.instance.popups);

			// After SignIn the same button logs in. One step later the Connected UI shows and the
			// reward offer hides.
			FB.SignIn("1000042");
			Click("MainMenu/Login");
			PlayerLoop.Step();
			Assert.Equal("1000042", FacebookController.Instance.UserId);
			Assert.True(connected.activeSelf);
			Assert.False(offer.activeSelf);

			// A third click while logged in logs out, and Connected hides within a second.
			Click("MainMenu/Login");
			World.RunUntil(() => !connected.activeSelf, 1f);
			Assert.False(FacebookController.Instance.IsLoggedIn);
			Assert.Equal("LogOut", FB.Calls.Last());
		}

		[Fact]
		public void A_login_offer_opened_while_logged_in_stays_hidden()
		{
			var popup = UIKit.Menu("InformationPopup");
			UIKit.Child(popup, "Connect for a reward", typeof(RectTransform), typeof(FacebookLoginPoller));
			UIKit.Boot(new ZaltarexScriptableObject[] { Facebook() });
			FB.SignIn("1000042");
			// Logged in before the popup is shown. After two steps the poller's offer must still
			// be inactive.
			FacebookController.Instance.Login();

			UIManager.instance.ShowPopup("InformationPopup");
			PlayerLoop.Step();
			PlayerLoop.Step();

			Assert.False(UIKit.Root("InformationPopup").transform.Find("Connect for a reward").gameObject.activeSelf);
		}

		[Fact]
		public void Share_invite_and_the_share_sheet_call_the_SDKs_and_a_cancelled_share_changes_nothing()
		{
			var menu = UIKit.Menu("MainMenu");
			var share = UIKit.Child(menu, "Share", typeof(Button), typeof(FacebookShareButton)).GetComponent<FacebookShareButton>();
			share.link = "https://studio.example/game";
			share.hideAfterShare = true;
			UIKit.Child(menu, "Invite", typeof(Button), typeof(FacebookInviteButton));
			var native = UIKit.Child(menu, "Native", typeof(Button), typeof(NativeShareButton));
			PlayerLoop.SetField(native.GetComponent<NativeShareButton>(), "shareText", ScriptableObject.CreateInstance<GiftText>());
			PlayerLoop.SetField(native.GetComponent<NativeShareButton>(), "url", "https://studio.example/game");
			var notifications = World.Asset<NotificationsManager>("hourRanges", new List<NotificationsManager.Range>());
			FB.SignIn("1000042");
			UIKit.Boot(new ZaltarexScriptableObject[] { Facebook(), notifications });
			FacebookController.Instance.Login();
			ZaltarexMenu.DrawUI(UIKit.Root("MainMenu"), true);
			PlayerLoop.Step();
			var canceled = 0;
			// Counts cancelled shares; the test expects exactly one from the Share click.
			FacebookSocialActions.OnShareCanceled += () => canceled++;

			Click("MainMenu/Share");
			Click("MainMenu/Invite");
			Click("MainMenu/Native");

			// The last two FB calls must be ShareLink with the button's link and AppRequest. The
			// share reports cancelled once, so the hideAfterShare button stays visible and shop
			// engagement stays Stranger. NativeShare recorded one share: the gift text, null, the
			// url and an empty string.
			Assert.Equal(new[] { "ShareLink https://studio.example/game", "AppRequest Come play with me!" }, FB.Calls.Skip(FB.Calls.Count - 2));
			Assert.Equal(1, canceled);
			Assert.True(share.gameObject.activeSelf);
			Assert.Equal(GameState.ShopEngagementType.Stranger, GameState.Instance.ShopEngagement);
			Assert.Equal(new[] { "Your gift is ready", null, "https://studio.example/game", "" }, NativeShare.Shared.Single());
		}

		[Fact]
		public void A_new_best_stage_is_posted_once_logged_in_with_publish_permission_and_not_while_logged_out()
		{
			UIKit.Boot(new ZaltarexScriptableObject[] { Facebook() });
			GameState.Instance.MaxStage = 4;

			// Logged out, so PostScore must send no Graph API call.
			GameEngine.instance.PostScore();
			Assert.DoesNotContain(FB.Calls, c => c.StartsWith("API"));

			// Signing in with publish_actions makes login request publish permissions, and
			// PostScore posts to the user's scores. Without a success answer, knownScore stays 0.
			FB.SignIn("1000042", "publish_actions");
			FacebookController.Instance.Login();
			GameEngine.instance.PostScore();

			Assert.Equal(new[] { "LogInWithPublishPermissions publish_actions", "API POST /1000042/scores" }, FB.Calls.Skip(FB.Calls.Count - 2));
			Assert.Equal(0u, FacebookLeaderboard.knownScore);

			// Once Graph answers success, knownScore becomes the MaxStage of 4. Posting the same
			// score again sends nothing new, so the POST count stays 2.
			FB.GraphAnswer = (query, method) => "{\"success\":true}";
			GameEngine.instance.PostScore();
			Assert.Equal(2, FB.Calls.Count(c => c == "API POST /1000042/scores"));
			Assert.Equal(4u, FacebookLeaderboard.knownScore);
			GameEngine.instance.PostScore();
			Assert.Equal(2, FB.Calls.Count(c => c == "API POST /1000042/scores"));
		}

		[Fact]
		public void Invitable_friends_asked_again_before_the_answer_reach_both_askers_whole()
		{
			UIKit.Boot(new ZaltarexScriptableObject[] { Facebook() });
			FB.SignIn("1000042");
			FacebookController.Instance.Login();
			var replies = new List<string>();
			FacebookUserDetails.OnInvitableFriendsResponse += (error, friends) => replies.Add(error ?? string.Join(",", friends.Keys));
			var asked = 0;
			// asked counts answers, so only the first answer re-enters GetInvitableFriends. The
			// second request therefore starts while the first is unresolved.
			FB.GraphAnswer = (query, method) =>
			{
				// The player asks again while the first answer is still on its way.
				if (++asked == 1) FacebookUserDetails.GetInvitableFriends();
				return "{\"data\":[{\"id\":\"7\",\"name\":\"Ann\",\"picture\":{\"data\":{\"url\":\"\"}}},{\"id\":\"8\",\"name\":\"Bo\",\"picture\":{\"data\":{\"url\":\"\"}}}]}";
			};

			FacebookUserDetails.GetInvitableFriends();

			// Both the outer and the nested request must report the full list of ids 7 and 8, not
			// a partial one.
			Assert.Equal(new[] { "7,8", "7,8" }, replies);
		}

		[Fact]
		public void A_profile_picture_is_requested_for_a_logged_in_user_an_error_keeps_the_placeholder_and_a_known_picture_fills_it()
		{
			var placeholder = new Texture2D(8, 8);
			UIKit.Boot(new ZaltarexScriptableObject[] { Facebook() });
			FB.SignIn("1000042");
			FacebookController.Instance.Login();
			var holder = new GameObject("Picture", typeof(RectTransform), typeof(RawImage));
			holder.GetComponent<RawImage>().texture = placeholder;
			var picture = holder.AddComponent<UIFacebookProfilePicture>();

			// No picture is known for this user, so a Graph request for a 128×128 square goes out.
			// No picture comes back, so the placeholder texture stays.
			picture.SetUserId("1000042");
			Assert.Equal("API GET /1000042/picture?type=square&width=128&height=128&redirect=false", FB.Calls.Last());
			Assert.Same(placeholder, holder.GetComponent<RawImage>().texture);

			var known = new Texture2D(128, 128);
			// A picture already stored for a user is applied at once when that id is set.
			FacebookUserDetails.Store("1000043", picture: known);
			picture.SetUserId("1000043");
			Assert.Same(known, holder.GetComponent<RawImage>().texture);
		}

		[Fact]
		public void The_coins_gift_reminder_goes_to_the_device_in_the_background_is_cancelled_on_return_and_not_sent_while_disabled()
		{
			// The gift is always 10 coins (min = max = 10), given every 3600 s.
			var gift = World.Asset<CoinsGiftModel>("giftCoinsRange", new Zaltarex.Utils.MathsUtils.IntRange { min = 10, max = 10 }, "giftSecondsInterval", 3600);
			var notifications = World.Asset<NotificationsManager>("hourRanges", new List<NotificationsManager.Range>());
			EconomyTests.Boot(EconomyTests.Config(), EconomyTests.Wallet(0), notifications,
				World.Asset<CoinsGiftController>("coinsGiftModel", gift, "newGiftNotificationText", ScriptableObject.CreateInstance<GiftText>()));

			// Collecting the gift schedules the reminder. A background trip while notifications
			// are still disabled hands nothing to the device.
			GlobalMessagesHub.Instance.Dispatch(new RequestCollectCoinsGiftMessage());
			PlayerLoop.Background(5);
			PlayerLoop.Step();
			Assert.Empty(NotificationsPlugin.Notifications);

			// With notifications enabled, one background trip logs one BI Notification with index
			// 300 and the gift text. The following step leaves none scheduled, and 300 appears
			// among the cancellations.
			GameState.Instance.IsNotificationsDisabled = false;
			NotificationsPlugin.Cancelled.Clear();
			var sent = SentInBackground().Single();
			Assert.StartsWith("BI Notification index=300, ", sent);
			Assert.EndsWith("item=Your gift is ready", sent);
			PlayerLoop.Step();
			Assert.Empty(NotificationsPlugin.Notifications);
			Assert.Contains(300, NotificationsPlugin.Cancelled);
		}

		[Fact]
		public void A_remote_notification_goes_to_the_device_at_each_pause_and_is_cancelled_at_each_return()
		{
			// Saves a remote config holding notification 7, with notifications enabled. The state
			// is then reloaded from the persistent path, so the boot reads both.
			GameStateManager.Load();
			GameState.Instance.SavedJsonConfig = "{\"notifs\":[{\"id\":7,\"delay\":3600,\"title\":\"Come back\",\"text\":\"The monsters are back\"}]}";
			GameState.Instance.IsNotificationsDisabled = false;
			GameStateManager.Save();
			EconomyTests.Fresh(Application.persistentDataPath);
			EconomyTests.Boot(World.Asset<NotificationsManager>("hourRanges", new List<NotificationsManager.Range>()));

			// Two pause-and-return cycles. Each sends notification 7 while in the background and
			// cancels it on return, leaving nothing scheduled.
			for (var pause = 0; pause < 2; pause++)
			{
				NotificationsPlugin.Cancelled.Clear();
				Assert.Contains("item=The monsters are back", SentInBackground().Single());
				Assert.Equal(new[] { 7 }, NotificationsPlugin.Cancelled);
				Assert.Empty(NotificationsPlugin.Notifications);
			}
		}

		/// <summary>Sends the app to the background for a while and back; the notifications handed to the device meanwhile.</summary>
		static List<string> SentInBackground()
		{
			var sent = new List<string>();
			// Keeps only log lines starting with "BI Notification ". The callback is removed
			// before returning, so later logs are not collected.
			Application.LogCallback record = (text, stack, type) => { if (text.StartsWith("BI Notification ")) sent.Add(text); };
			Application.logMessageReceived += record;
			PlayerLoop.Background(5);
			Application.logMessageReceived -= record;
			return sent;
		}

		[Fact]
		public void A_placement_asks_for_notifications_once_and_allowing_enables_them()
		{
			// One request setting, the DailyGift placement with the gift text; no popups are
			// marked unallowed.
			var asker = World.Asset<NotificationsPermissionController>("unallowedPopups", new string[0], "notificationsRequestsSettings",
				new List<NotificationsPermissionController.NotificationsRequestSettings> { new NotificationsPermissionController.NotificationsRequestSettings { placement = GameState.NotificationsRequestPlacement.DailyGift, requestText = ScriptableObject.CreateInstance<GiftText>() } });
			var popup = UIKit.Menu("NotificationsPermissionRequestPopup");
			PlayerLoop.SetField(UIKit.Child(popup, "For the gift", typeof(RectTransform), typeof(DrawIfNotificationsRequestPlacement)).GetComponent<DrawIfNotificationsRequestPlacement>(), "placement", "DailyGift");
			var menu = UIKit.Menu("MainMenu");
			PlayerLoop.SetField(menu.AddComponent<RequestNotificationsPermissionOnDraw>(), "placement", GameState.NotificationsRequestPlacement.DailyGift);
			var inbox = new Inbox();
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(inbox);
			// Boots with only the permission controller as asset and service. Drawing MainMenu
			// with RequestNotificationsPermissionOnDraw is what opens the prompt.
			World.Boot(new ZaltarexScriptableObject[] { asker }, new[] { World.Service<NotificationsPermissionController>(asker) }, buildGameScene: UIKit.Scene);
			World.RunUntil(() => GameController.Instance.IsGameLoaded);
			PlayerLoop.Step();

			Assert.Equal(new[] { "NotificationsPermissionRequestPopup" }, UIManager.instance.popups);
			Assert.True(UIKit.Root("NotificationsPermissionRequestPopup").transform.Find("For the gift").gameObject.activeSelf);
			// After hiding the prompt and showing MainMenu again, no popup returns, so the
			// placement asks only once.
			UIManager.instance.HidePopup("NotificationsPermissionRequestPopup");
			GlobalMessagesHub.Instance.Dispatch(new RequestShowUIMessage("MainMenu"));
			PlayerLoop.Step();
			Assert.Empty(UIManager.instance.popups);

			// Allowing through the message clears IsNotificationsDisabled.
			GlobalMessagesHub.Instance.Dispatch(new RequestAllowNotificationsMessage());
			Assert.False(GameState.Instance.IsNotificationsDisabled);
		}

		[Fact]
		public void The_daily_reward_shows_on_the_first_visit_of_a_day_grants_the_days_coins_once_and_shows_again_the_next_day()
		{
			// boot builds the menu with Daily and Grant and a GameDailyChallenge over a 7-day
			// cycle whose first two days pay 50 and 80 coins. It runs twice, and the second run
			// starts from the state the first saved.
			Func<GameObject> boot = () =>
			{
				var menu = UIKit.Menu("MainMenu");
				UIKit.Child(menu, "Daily", typeof(RectTransform), typeof(Button), typeof(ButtonClickOrderHandler), typeof(DailyRewardConditionalMenuButton));
				UIKit.Child(menu, "Grant", typeof(Button), typeof(GrantDailyRewardButton));
				new GameObject("RemoteConfig").AddComponent<RemoteConfigManager>();
				UIKit.Boot(new ZaltarexScriptableObject[] { EconomyTests.Config(), EconomyTests.Wallet(0) }, () =>
				{
					var calendar = new GameObject("DailyReward");
					// The calendar stays inactive until its fields are set, so its Awake and
					// OnEnable see the configured rewards.
					calendar.SetActive(false);
					var rewards = calendar.AddComponent<GameDailyChallenge>();
					rewards._daysInCycle = 7;
					rewards.dailyCoinValue = new[] { new DailyChallenge.CoinReward { coinValue = 50 }, new DailyChallenge.CoinReward { coinValue = 80 } };
					rewards.defaultCoinConfig = new DailyChallenge.DefaultCoinConfig();
					rewards.miniRewards = rewards.grandRewards = new DailyChallenge.ItemReward[0];
					calendar.SetActive(true);
				});
				return UIKit.Root("MainMenu");
			};
			var main = boot();
			Assert.True(main.transform.Find("Daily").gameObject.activeSelf);

			// Day one: granting pays 50, and after a redraw Daily hides.
			PointerInput.Click(main.transform.Find("Grant").gameObject);
			ZaltarexMenu.DrawUI(main, true);
			Assert.Equal(50, CurrencyManager.GetBalance(Currency.Coins));
			Assert.False(main.transform.Find("Daily").gameObject.activeSelf);

			// Moving the last visit back a day and rebooting from the saved state makes it a new
			// day. Daily shows again, and granting pays day two's 80, so 50 + 80 = 130.
			GameState.Instance.LastVisitDate = GameState.Instance.LastVisitDate.AddDays(-1);
			GameStateManager.Save();
			EconomyTests.Fresh(Application.persistentDataPath);
			main = boot();
			Assert.True(main.transform.Find("Daily").gameObject.activeSelf);
			PointerInput.Click(main.transform.Find("Grant").gameObject);
			Assert.Equal(130, CurrencyManager.GetBalance(Currency.Coins));
		}

		/// <summary>
		/// Builds a main menu for one comic id: a Load button with a loading indicator, a Failed
		/// marker for that id, and Any (comicsId "-1") whose Loaded and Failed children follow that
		/// id. It then boots a ComicsManager with two bundled comics and a ComicsPlayer using a
		/// two-frame pool.
		/// </summary>
		static GameObject ComicsScene(string comicsId)
		{
			// Registers the texture that the intro comic's only image path names.
			PlayerLoop.AddResource("Comics/intro/1", new Texture2D(64, 64));
			var menu = UIKit.Menu("MainMenu");
			var button = UIKit.Child(menu, "Load", typeof(Button));
			button.AddComponent<ButtonClickOrderHandler>();
			var load = button.AddComponent<LoadComicsButton>();
			load.comicsId = comicsId;
			load.loadingIndicator = UIKit.Child(menu, "Loading", typeof(RectTransform));
			var failed = UIKit.Child(menu, "Failed", typeof(RectTransform), typeof(ShowIfComicsFailedToLoad)).GetComponent<ShowIfComicsFailedToLoad>();
			failed.comicsId = comicsId;
			failed.updateOnComicsFailedToLoad = failed.showIfComicsFailedToLoad = true;
			var any = UIKit.Child(menu, "Any", typeof(RectTransform), typeof(ComicsDrawable)).GetComponent<ComicsDrawable>();
			any.comicsId = "-1";
			any.updateOnComicsLoaded = any.updateOnComicsFailedToLoad = true;
			var anyLoaded = UIKit.Child(any.gameObject, "Loaded", typeof(RectTransform), typeof(ShowIfComicsIsLoaded)).GetComponent<ShowIfComicsIsLoaded>();
			anyLoaded.comicsId = comicsId;
			anyLoaded.showIfComicsIsLoaded = true;
			var anyFailed = UIKit.Child(any.gameObject, "Failed", typeof(RectTransform), typeof(ShowIfComicsFailedToLoad)).GetComponent<ShowIfComicsFailedToLoad>();
			anyFailed.comicsId = comicsId;
			anyFailed.showIfComicsFailedToLoad = true;
			var frame = UIKit.Prefab("Comics/Frame", typeof(RectTransform), typeof(RawImage), typeof(Canvas), typeof(ComicsFrame));
			UIKit.Boot(null, () =>
			{
				var comics = new GameObject("Comics");
				// Kept inactive until the bundled comics are set, so the manager starts with them.
				comics.SetActive(false);
				var manager = comics.AddComponent<ComicsManager>();
				PlayerLoop.SetField(manager, "bundledComics", new[] {
					new ComicsManager.BundledComics { id = "intro", json = new TextAsset("{\"images\":[\"Comics/intro/1\"],\"clicks\":[2,4],\"frames\":[{\"image_index\":0,\"show\":0,\"hide\":2},{\"image_index\":0,\"show\":2,\"x\":100}]}") },
					new ComicsManager.BundledComics { id = "remote", json = new TextAsset("{\"images\":[\"https://studio.example/comics/1.png\"],\"frames\":[{\"image_index\":0,\"show\":0}]}") } });
				comics.SetActive(true);
				var player = new GameObject("Player", typeof(RectTransform), typeof(Animator), typeof(Disabler));
				player.SetActive(false);
				var pool = UIKit.Child(player, "Frames", typeof(RectTransform), typeof(Zaltarex.Collections.GameObjectPool)).GetComponent<Zaltarex.Collections.GameObjectPool>();
				pool.pooledObjectPrefab = frame;
				pool.poolSize = 2;
				var comicsPlayer = player.AddComponent<ComicsPlayer>();
				comicsPlayer.framesPool = pool;
				PlayerLoop.SetField(comicsPlayer, "nextClickButton", UIKit.Child(player, "Next", typeof(Button)).GetComponent<Button>());
				PlayerLoop.SetField(comicsPlayer, "clickHint", UIKit.Child(player, "Hint"));
				player.SetActive(true);
			});
			return UIKit.Root("MainMenu");
		}

		[Fact]
		public void A_bundled_comic_loads_from_its_button_and_plays_frame_by_frame_on_clicks()
		{
			var main = ComicsScene("intro");
			var over = new List<string>();
			ComicsPlayer.OnPlaybackOver += over.Add;
			var frames = GameObject.Find("Frames");
			var next = GameObject.Find("Next");

			// Before loading, Any/Loaded is hidden. After the click and one step, loading has
			// ended, the comic is marked shown and the first frame sits at the origin.
			Assert.False(main.transform.Find("Any").Find("Loaded").gameObject.activeSelf);
			PointerInput.Click(main.transform.Find("Load").gameObject);
			PlayerLoop.Step();
			Assert.False(main.transform.Find("Loading").gameObject.activeSelf);
			Assert.True(main.transform.Find("Any").Find("Loaded").gameObject.activeSelf);
			Assert.Equal(new[] { "intro" }, GameState.Instance.ShownComics);
			var first = frames.GetComponentsInChildren<ComicsFrame>().Single();
			Assert.Equal(Vector2.zero, first.rectTransform.anchoredPosition);

			// The first Next click replaces the frame with the second one at (100, 0). The second
			// click ends playback and reports "intro".
			PointerInput.Click(next);
			PlayerLoop.Step();
			Assert.Equal(new Vector2(100, 0), frames.GetComponentsInChildren<ComicsFrame>().Single().rectTransform.anchoredPosition);
			Assert.Empty(over);
			PointerInput.Click(next);
			PlayerLoop.Step();
			Assert.Equal(new[] { "intro" }, over);
		}

		[Fact]
		public void A_remote_comic_fails_to_load_offline_and_an_unknown_one_fails_at_once()
		{
			var main = ComicsScene("remote");
			var failed = new List<string>();
			ComicsManager.OnComicsFailedToLoad += failed.Add;

			// Within 20 s the remote comic is reported failed, and its loading indicator and both
			// Failed markers are in the expected states.
			PointerInput.Click(main.transform.Find("Load").gameObject);
			World.RunUntil(() => failed.Count > 0, 20f);
			Assert.False(main.transform.Find("Loading").gameObject.activeSelf);
			Assert.True(ComicsManager.Instance.IsComicsFailedToLoad("remote"));
			Assert.True(main.transform.Find("Failed").gameObject.activeSelf);
			Assert.True(main.transform.Find("Any").Find("Failed").gameObject.activeSelf);
			// An unknown id fails in the same call. Neither comic counts as shown.
			ComicsManager.Instance.LoadComics("unknown");
			Assert.Equal(new[] { "remote", "unknown" }, failed);
			Assert.Empty(GameState.Instance.ShownComics);
		}

		[Fact]
		public void Screen_recording_reports_unsupported_so_its_buttons_stay_hidden_and_do_nothing()
		{
			var menu = UIKit.Menu("MainMenu");
			UIKit.Child(menu, "Record", typeof(RectTransform), typeof(ShowIfScreenRecordingSupported), typeof(Button), typeof(PresentLastScreenRecordingButton));
			UIKit.Boot();

			// Recording is reported unsupported: the Record button stays hidden, enabling returns
			// false, and starting does not record.
			Assert.False(UIKit.Root("MainMenu").transform.Find("Record").gameObject.activeSelf);
			Assert.False(ScreenRecordingProxy.SetScreenRecording(true));
			ScreenRecordingProxy.StartRecording();
			Assert.False(ScreenRecordingProxy.IsRecording);
		}

		[Fact]
		public void The_cheat_taps_clear_purchases_and_add_coins_and_a_wrong_tap_starts_over()
		{
			new GameObject("RemoteConfig").AddComponent<RemoteConfigManager>();
			UIKit.Boot(new ZaltarexScriptableObject[] { EconomyTests.Config(), EconomyTests.Wallet(0) }, () => new GameObject("Cheats", typeof(RectTransform), typeof(Product.Cheats)));
			var cheats = GameObject.Find("Cheats");
			GameState.Instance.ShopEngagement = 10;
			// Taps are fractions of screen size: 0.1 is the left or bottom side, 0.9 the right or
			// top, 0.5 the centre.
			Action<float, float> tap = (x, y) => PointerInput.Click(cheats, new Vector2(Screen.width * x, Screen.height * y));

			// Left three times then bottom clears purchases once and resets shop engagement from
			// 10 to Stranger.
			tap(0.1f, 0.5f); tap(0.1f, 0.5f); tap(0.1f, 0.5f); tap(0.5f, 0.1f);
			Assert.Equal(GameState.ShopEngagementType.Stranger, GameState.Instance.ShopEngagement);
			Assert.Equal(1, Unibiller.TransactionsCleared);

			// The centre tap breaks this sequence and starts it over, so no coins are added.
			tap(0.9f, 0.5f); tap(0.9f, 0.5f); tap(0.5f, 0.5f); tap(0.1f, 0.5f); tap(0.5f, 0.9f);
			Assert.Equal(0, CurrencyManager.GetBalance(Currency.Coins));
			// Right, right, left, bottom adds 50000 coins, which can be spent back to 0.
			tap(0.9f, 0.5f); tap(0.9f, 0.5f); tap(0.1f, 0.5f); tap(0.5f, 0.9f);
			Assert.Equal(50000, CurrencyManager.GetBalance(Currency.Coins));
			Assert.True(CurrencyManager.SpendAmount(Currency.Coins, 50000));
			Assert.Equal(0, CurrencyManager.GetBalance(Currency.Coins));
		}
	}
}
