/*
 * Shrinks a RectTransform so it stops at the edge of an ad banner when a banner-shown message
 * arrives, and restores it when a banner-hidden message arrives. The view asks the UI controller
 * to refresh it on both messages, and the controller passes each message to Draw, which picks a
 * branch by exact type. After each resize, any UIMovable on the menu is told to reset its original
 * transform. Half a second after fitting, a visible ClickOnlyHere overlay is moved onto the rect
 * of the TutorialUI whose id matches the tutorial now shown.
 */
using System;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.Utils;
using UnityEngine;

namespace Zaltarex.Advertising.UI
{
	public class AdjustToFitBannerView : UIView, IUIMessagesSubscriber
	{
		[SerializeField] private RectTransform menuToScale;

		protected override void Awake()
		{
			base.Awake();
			// if no menu to scale is set then use myself
			if (!menuToScale) {
				// Awake must run before Draw, because both resize paths dereference menuToScale.
				menuToScale = GetComponent<RectTransform>();
			}
		}

		public void SubscribeToRefreshMessages(UIController controller)
		{
			controller.SubscribeToRefreshMessage(typeof(BannerShownMessage));
			controller.SubscribeToRefreshMessage(typeof(BannerHiddenMessage));
		}

		/// <summary>
		/// Registers nothing, so this view is never sent hide messages.
		/// </summary>
		public void SubscribeToHideMessages(UIController controller)
		{
			// no support for hide messages by the time
		}

		public override void Draw(object message)
		{
			if (message == null) {
				return;
			}
			Type messageType = message.GetType();
			// The comparison is by exact type, so subclasses of either message are ignored.
			if (messageType == typeof(BannerShownMessage)) {
				BannerShownMessage shownMsg = message as BannerShownMessage;
				AdjustMenuToBanner(shownMsg.BannerAtTopOfScreen, shownMsg.BannerSize);
			} else if (messageType == typeof(BannerHiddenMessage)) {
				ResetMenu();
			}
		}

		private void AdjustMenuToBanner(bool atTopOfScreen, float bannerHeightPixels)
		{
			// in unity units
			int bannerHeight = Mathf.RoundToInt(bannerHeightPixels * UIManager.canvasHeight / Screen.height);
			// fit menu to banner height
			menuToScale.offsetMin = Vector2.zero;
			// Both offsets are zeroed first so that moving between a top and a bottom banner does
			// not keep the old inset.
			menuToScale.offsetMax = Vector2.zero;
			// With a 100 px banner, canvasHeight 1920 and a 1080 px screen, bannerHeight is
			// round(177.8) = 178, so a top banner pulls the top edge down 178 units and a bottom
			// banner lifts the bottom edge 178 units.
			if (atTopOfScreen) {
				menuToScale.offsetMax = new Vector2(0, -bannerHeight);
			} else {
				menuToScale.offsetMin = new Vector2(0, bannerHeight);
			}

			// Adjust UIMovable
			UIMovable movable = menuToScale.GetComponent<UIMovable>();
			if (movable) {
				// Runs after the offsets change, so UIMovable is reset against the fitted rect.
				movable.ResetOriginalTransform();
			}

			CoroutineUtils.DelaySeconds(GameController.Instance, () => { 
				// Adjust click only
				ClickOnlyHere clickOnly = FindObjectOfType<ClickOnlyHere>();
				if (clickOnly != null && clickOnly.gameObject.activeInHierarchy) {
					// Adjust to current shown tutorial
					string shownTutorial = MVCTutorialManager.Instance.ShownTutorial;
					// get tutorial UI with that ID
					TutorialUI[] tutorialUIs = FindObjectsOfType<TutorialUI>();
					foreach (TutorialUI tutorialUI in tutorialUIs) {
						// Only the first matching TutorialUI is used; if none matches, the overlay
						// stays where it was.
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
			// Zero offsets put the menu's edges back on its anchors, removing the banner inset.
			menuToScale.offsetMax = Vector2.zero;
			// Adjust UIMovable
			UIMovable movable = menuToScale.GetComponent<UIMovable>();
			if (movable) {
				movable.ResetOriginalTransform();
			}
		}
	}
}
