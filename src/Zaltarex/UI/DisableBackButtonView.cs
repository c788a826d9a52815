/*
 * While drawn and enabled, marks back-button presses as handled through the UIManager.OnBackButton
 * event.
 */
using Zaltarex.Audio;
using Zaltarex.Messages;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;
using Fabric.Answers;
using UnityEngine;
using UnityEngine.EventSystems;
using Zaltarex;
using Event = Fabric.Answers.Event;

namespace Zaltarex.UI {
    public class DisableBackButtonView : UIView
    {
        /// <summary>
        /// Unsubscribing here stops the marking when the view is disabled; the next Draw subscribes
        /// again.
        /// </summary>
        protected void OnDisable() {
            UIManager.OnBackButton -= OnBackButton;
        }


        public override void Draw(object message) {
            base.Draw(message);
            UIManager.OnBackButton -= OnBackButton; // In case this already existed
            UIManager.OnBackButton += OnBackButton;
        }

        private static void OnBackButton(MutableBool handled) {
            handled.value = true;
        }
    }
}
