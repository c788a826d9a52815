/*
 * Drawable button shown only when ReplayKitManager reports broadcasting support. It picks one of
 * two sprites by broadcasting state and opens or closes a panel on click, and it rechecks drawing
 * on recording start and on broadcast start or stop.
 */
using Zaltarex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.Engagement.Screencast.UI
{
    public class BroadcastButton : NormalDrawableButton
    {
        public GameObject buttonPanel;
        public Sprite nowBroadcastingImage;
        private Sprite startBroadcastingImage;
        private Image imageComponent;

        protected override void Awake() {
			base.Awake();
			imageComponent = GetComponent<Image>();
			// The sprite set in the editor is kept as the not-broadcasting image, so Awake must
			// run before OnDraw swaps it.
			startBroadcastingImage = imageComponent.sprite;
		}

		protected void OnEnable() {
			ReplayKitManager.OnStartRecordingEvent += CheckShouldDrawAgain;
			ReplayKitManager.OnStartBroadcastingEvent += CheckShouldDrawAgain;
			ReplayKitManager.OnStopBroadcastingEvent += CheckShouldDrawAgain;
		}

		protected void OnDisable() {
			ReplayKitManager.OnStartRecordingEvent -= CheckShouldDrawAgain;
			ReplayKitManager.OnStartBroadcastingEvent -= CheckShouldDrawAgain;
			ReplayKitManager.OnStopBroadcastingEvent -= CheckShouldDrawAgain;
		}

		public override bool ShouldDraw() {
			return base.ShouldDraw() && ReplayKitManager.IsBroadcastingSupported;
		}

		public override bool OnDraw() {
			if (!base.OnDraw()) {
				return false;
			}

			imageComponent.sprite = ReplayKitManager.IsBroadcasting ? nowBroadcastingImage : startBroadcastingImage;
            // Each successful draw closes the panel, so any redraw triggered by a state change
            // also hides it.
            buttonPanel.SetActive(false);

			return true;
		}

		public override void OnClick() {
			// An open panel is closed with SetActive, while a closed one is opened through
			// ZaltarexMenu.DrawUI.
			if (buttonPanel.activeSelf) {
				buttonPanel.SetActive(false);
			} else {
				ZaltarexMenu.DrawUI(buttonPanel);
			}
		}

	}
}
