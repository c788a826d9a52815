/*
 * Adds a one-off pressed reaction to the click view while the HoldableButton is held. Update
 * watches IsBeingPressed and fires OnPressed once; the latch opens again only when a click is
 * handled, so a press that never ends in a click does not fire a second time.
 */
using System;
using Zaltarex.Audio;
using Zaltarex.Messages;
using Zaltarex.UX;
using Zaltarex.Utils;
using UnityEngine;
using Zaltarex;

namespace Zaltarex.UI {
    [RequireComponent(typeof(HoldableButton))]
    public class ButtonHoldView : ButtonClickView {
        protected HoldableButton holdableButton;

        [Header("Audio")]
        [SerializeField] private bool playPressedSound;
        [ConditionalHide("playPressedSound", true)]
        [SerializeField] private AudioEvent pressedSound;
        
        [Header("Vibration")]
        [SerializeField] private bool playPressedVibration;
        [ConditionalHide("playPressedVibration", true)]
        [SerializeField] private Vibration pressedVibration = Vibration.NONE;

        [Header("Messages")]
        [SerializeField, ImplementsAllInterfaces(typeof(IMessageGenerator))] 
        private UnityEngine.Object[] pressedMessages;

        /// <summary>
        /// Latch: true means the next press seen in Update may fire OnPressed.
        /// </summary>
        bool reportPress = true;

        protected override void Awake() {
            base.Awake();
            
            holdableButton = GetComponent<HoldableButton>();
        }

        protected void Update() {
            if (reportPress && holdableButton.IsBeingPressed)
            {
                reportPress = false;
                OnPressed();
            }
        }

        public override void OnClick()
        {
            // Armed again before the base click handling, so the next hold reports again.
            reportPress = true;
            base.OnClick();
        }

        public virtual void OnPressed() {
            // Unlike the click feedback, pressed feedback has no default: it plays only when it is
            // enabled and explicitly set.
            if (playPressedSound && pressedSound != null)
            {
                pressedSound.Play();
            }

            if (playPressedVibration && pressedVibration != Vibration.NONE)
            {
                VibrationManager.PlayEffect(pressedVibration);
            }

            foreach (var abstractMessage in pressedMessages) {
                var generator = abstractMessage as IMessageGenerator;
                var message = generator.New();
                GlobalMessagesHub.Instance.Dispatch(message);
            }
        }
    }
}
