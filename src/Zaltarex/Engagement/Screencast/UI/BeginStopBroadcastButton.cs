/*
 * Toggle button that begins a broadcast when ReplayKitManager reports none and stops it otherwise.
 * It redraws its buttons panel whenever a broadcast starts, stops or ends with an error.
 */
using Zaltarex.UI;
using UnityEngine;

namespace Zaltarex.Engagement.Screencast.UI
{
	public class BeginStopBroadcastButton : ToggleButton
    {
        public GameObject buttonsPanel;

        protected void OnEnable() {
			ReplayKitManager.OnStartBroadcastingEvent += RedrawButtonsPanel;
			ReplayKitManager.OnStopBroadcastingEvent += RedrawButtonsPanel;
			// An error ending also reaches the manager's stop event, so the panel is redrawn more
			// than once for it.
			ReplayKitBridge.OnFinishedBroadcastingWithErrorEvent += RedrawButtonsPanel;
		}

		protected void OnDisable() {
			ReplayKitManager.OnStartBroadcastingEvent -= RedrawButtonsPanel;
			ReplayKitManager.OnStopBroadcastingEvent -= RedrawButtonsPanel;
			ReplayKitBridge.OnFinishedBroadcastingWithErrorEvent -= RedrawButtonsPanel;
		}

		private void RedrawButtonsPanel() {
			ZaltarexMenu.DrawUI(buttonsPanel);
		}

		protected override void Toggle() {
			if (!ReplayKitManager.IsBroadcasting) {
				ReplayKitManager.BeginBroadcast();
			} else {
				ReplayKitManager.StopBroadcast();
			}
		}

		protected override bool IsOn { get { return ReplayKitManager.IsBroadcasting; } }
	}
}
