/*
 * Button behaviour that, on click, plays feedback, logs the click and dispatches messages. Sound
 * and vibration each fall back to a default click effect when no specific one is set. Logging
 * sends the button's menu and id to Crashlytics and to BI.Event. Every configured generator makes
 * a fresh message that goes to the global hub.
 */
using System;
using System.Collections.Generic;
using Zaltarex.Audio;
using Zaltarex.Messages;
using Zaltarex.Reporting;
using Zaltarex.UX;
using Zaltarex.Utils;
using Fabric.Answers;
using Fabric.Crashlytics;
using UnityEngine;
using Zaltarex;
using Zaltarex.Collections;

namespace Zaltarex.UI {
    public class ButtonClickView : SimpleButton
    {
        [Header("Audio")]
        [SerializeField] private bool playClickSound = true;
        [ConditionalHide("playClickSound", true)]
        [Tooltip("Set this only if you don't want to play the default click sound")]
        [SerializeField] private AudioEvent clickSound;

        [Header("Vibration")]
        [SerializeField] private bool clickVibration = true;
        [ConditionalHide("clickVibration", true)]
        [Tooltip("Set this only if you don't want to play the default click vibration")]
        [SerializeField] private Vibration vibration = Vibration.NONE;
        
        [Header("Messages")]
        [SerializeField, ImplementsAllInterfaces(typeof(IMessageGenerator))] 
        private UnityEngine.Object[] clickedMessages;

        [Header("Log")]
        [SerializeField] bool logClicks = true;


        private Dictionary<string, object> _data;
        /// <summary>
        /// Built on the first logged click and cached; the menu and id are not worked out again
        /// afterwards.
        /// </summary>
        private Dictionary<string, object> Data {
            get {
                if (_data == null)
                {
                    _data = new Dictionary<string, object>();
                    var rootUI = GetComponentInParent<RootUIController>();
                    // The menu is the enclosing root UI's name, or UIManager's current menu when
                    // the button sits outside any root UI.
                    _data["menu"] = rootUI != null ? rootUI.name : UIManager.instance.currentMenu;

                    string id = this.name;

                    // The id stays within 50 characters: long names are clamped, and the parent's
                    // name is added in front only when the result fits, for example parent "Shop"
                    // and button "Buy" give "Shop.Buy" at 8 characters.
                    if (id.Length > 50) id = id.Clamp(50);
                    else {
                        var parent = transform.parent;
                        if (parent) {
                            string parentName = parent.name;
                            // I'd rather know the child that's clicked
                            if (parentName.Length + id.Length + 1 <= 50)
                                id = parentName + "." + id;
                        }
                    }
                    _data["id"] = id;
                }
                return _data;
            }
        }
        
        public override void OnClick() {
            if (playClickSound)
            {
                // A null clickSound means the default click sound.
                if (clickSound == null)
                    AudioManager.PlayClick();
                else
                    clickSound.Play();
            }
            
            if (clickVibration)
            {
                // Vibration.NONE here means the default click vibration, not silence; turning
                // clickVibration off is what disables it.
                if (vibration == Vibration.NONE)
                    VibrationManager.PlayClick();
                else
                    VibrationManager.PlayEffect(vibration);
            }


            if (logClicks)
            {
                var data = this.Data;
                Crashlytics.SetKeyValue("last_click", data.GetString("id"));
                BI.Event("click", data);
            }

            // Each generator makes a new message on every click, and the messages are dispatched
            // in array order.
            foreach (var abstractMessage in clickedMessages) {
                var generator = abstractMessage as IMessageGenerator;
                var message = generator.New();
                GlobalMessagesHub.Instance.Dispatch(message);
            }
        }
    }
}
