using System;
using System.Collections.Generic;
using System.Linq;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;
using UnityEngine;

namespace Zaltarex.Advertising.UI
{
	/// <summary>
	/// Shows or hides the ad banner as menus and popups change, and fits a menu around it.
	/// </summary>
	public class BannerView : UIView, IMessageHandler
	{
		[EnumBasedString(typeof(AdsConfig.BannerPlacement))]
		[SerializeField]
		private string placement;
		[SerializeField]
		private bool atTopOfScreen;
		[SerializeField] private RectTransform menuToScale;
		[EnumBasedString(typeof(Menu))]
		[SerializeField]
		private string[] allowedPopups;
		
		// initally, did I ever show the banner for a menu?
		private bool wasShown;

		protected override void Awake()
		{
			base.Awake();
			wasShown = false;
		}

		protected void OnEnable()
		{
			MessagesHub hub = GlobalMessagesHub.Instance;
			hub.Subscribe<RequestShowBannerMessage>(this);
			hub.Subscribe<BannerShownMessage>(this);
			hub.Subscribe<BannerHiddenMessage>(this);
			hub.Subscribe<RootUIHiddenMessage>(this);
			hub.Subscribe<PopupShownMessage>(this);
		}

		protected void OnDisable()
		{
			// Hiding the banner when disabled keeps it from staying on screen with nothing left to
			// manage it.
			Ads.HideBanner();
			MessagesHub hub = GlobalMessagesHub.Instance;
			hub.Unsubscribe<RequestShowBannerMessage>(this);
			hub.Unsubscribe<BannerShownMessage>(this);
			hub.Unsubscribe<BannerHiddenMessage>(this);
			hub.Unsubscribe<RootUIHiddenMessage>(this);
			hub.Unsubscribe<PopupShownMessage>(this);
		}

		public void OnMessage<T>(T message) where T : class
		{
			Type messageType = message.GetType();
			if (messageType == typeof(BannerShownMessage)) {
				AdjustMenuToBanner();
			} else if (messageType == typeof(BannerHiddenMessage)) {
				ResetMenu();
			} else if (messageType == typeof(RootUIHiddenMessage)) {
				if (!wasShown) {
					// Lets assume we only care about the main menu... 
					RootUIHiddenMessage hiddenMessage = message as RootUIHiddenMessage;
					// Once true it is never reset, so the check runs only until the first matching
					// name.
					wasShown = hiddenMessage.UIName.EndsWith("Tab");
				}
				if (wasShown) {
					// because the base menu just hid, maybe we should show banner?
					CheckIfShouldShowBanner();
				}
			} else if (messageType == typeof(PopupShownMessage)) {
				CheckIfShouldHideBanner();
			} else if (messageType == typeof(RequestShowBannerMessage)) {
				// A show request only leads to a hide check here, so an open popup outside the
				// allowed list keeps the banner hidden.
				CheckIfShouldHideBanner();
			}
		}

		public override void Draw(object message)
		{
			if (wasShown) {
				CheckIfShouldShowBanner();
			}
		}

		private void CheckIfShouldShowBanner()
		{
			Ads.BannerState state = Ads.CurrentBannerState;
			if (state == Ads.BannerState.Shown) { // already shown, nothing to do here
				return;
			}
			// no banner is shown, is anything should prevent us from showing it?
			List<string> shownPopups = UIManager.instance.popups;
			foreach (string shownPopup in shownPopups) {
				// Every open popup must be in the allowed list; one popup outside it blocks the
				// banner.
				if (!allowedPopups.Contains(shownPopup)) {
					// this popup should hide banner
					return;
				}
			}
			// banner should be shown!
			Ads.ShowBanner(placement, atTopOfScreen);
		}

		private void CheckIfShouldHideBanner()
		{
			Ads.BannerState state = Ads.CurrentBannerState;
			if (state != Ads.BannerState.Shown) { // banner isn't shown, nothing to do here
				return;
			}
			List<string> shownPopups = UIManager.instance.popups;
			foreach (string shownPopup in shownPopups) {
				if (!allowedPopups.Contains(shownPopup)) {
					// this popup should hide banner
					Ads.HideBanner();
					return;
				}
			}
		}
		
		#region Menu Size adjusting code

		private void AdjustMenuToBanner()
		{
			float bannerHeightPixels = CalculateBannerHeight();
			// in unity units
			int bannerHeight = Mathf.RoundToInt(bannerHeightPixels * UIManager.canvasHeight / Screen.height);
			// fit menu to banner height
			menuToScale.offsetMin = Vector2.zero;
			// Both offsets are cleared first so switching between top and bottom leaves no stale
			// inset.
			menuToScale.offsetMax = Vector2.zero;
			if (atTopOfScreen) {
				menuToScale.offsetMax = new Vector2(0, -bannerHeight);
			} else {
				menuToScale.offsetMin = new Vector2(0, bannerHeight);
			}
			
			// Adjust UIMovable
			UIMovable movable = menuToScale.GetComponent<UIMovable>();
			if (movable) {
				movable.ResetOriginalTransform();
			}
			
			// Waits half a second so the tutorial highlight is repositioned after the resized
			// layout settles.
			CoroutineUtils.DelaySeconds(GameController.Instance, () => { 
				// Adjust click only
				ClickOnlyHere clickOnly = FindObjectOfType<ClickOnlyHere>();
				if (clickOnly != null && clickOnly.gameObject.activeInHierarchy) {
					// Adjust to current shown tutorial
					string shownTutorial = MVCTutorialManager.Instance.ShownTutorial;
					// get tutorial UI with that ID
					TutorialUI[] tutorialUIs = FindObjectsOfType<TutorialUI>();
					foreach (TutorialUI tutorialUI in tutorialUIs) {
						if (tutorialUI.TutorialId == shownTutorial) {
							// get the rect
							Rect rect = tutorialUI.GetRect();
							clickOnly.Reposition(rect);
							break;
						}
					}
				}
			}, 0.5f);
		}
		
		private void ResetMenu()
		{
			// Remove fitting
			menuToScale.offsetMin = Vector2.zero;
			menuToScale.offsetMax = Vector2.zero;
			// Adjust UIMovable
			UIMovable movable = menuToScale.GetComponent<UIMovable>();
			if (movable) {
				movable.ResetOriginalTransform();
			}
		}

		/// <summary>
		/// Returns the banner height in pixels, picking a 32, 50 or 90 dp banner by screen height.
		/// </summary>
		public static float CalculateBannerHeight()
		{
			float density = Screen.dpi / 160; // mdpi = 1, hdpi = 1.5
			// Half a screen is 400 dp
			if (Screen.height < 400 * density) {
				// 32 dp
				return 32 * density;
			}
			// Half a screen is 720 dp
			if (Screen.height < 720 * density) {
				// 50 dp
				return 50 * density;
			}
			// Larger screen - 90 dp
			return 90 * density;
		}

		#endregion
	}
}
