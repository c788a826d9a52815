/*
 * Draws a UI element only while the real-UTC-time state matches a chosen flag, and subscribes to
 * GotUTCTimeMessage refreshes.
 */
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI {
    public class DrawIfGotRealTime : ShouldDrawBase, IUIMessagesSubscriber {
        public bool drawIfGotRealTime;

        public override bool ShouldDraw(object message = null) {
            // Set the flag true to draw once real time is known, or false to draw only before
            // then.
            return drawIfGotRealTime == RealUtcTime.GotRealTime;
        }

        public void SubscribeToRefreshMessages(UIController controller) {
            controller.SubscribeToRefreshMessage(typeof(GotUTCTimeMessage));
        }

        public void SubscribeToHideMessages(UIController controller) {
        }
    }
}
