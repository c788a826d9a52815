/*
 * View that fills an InputField from an ITextModel. The text is reset from the model on the first
 * Draw after enabling, or whenever the field is empty; otherwise user edits are kept across draws.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    public class InputTextView : UIView {
        [SerializeField] InputField input;
        [SerializeField, ImplementsAllInterfaces(typeof(ITextModel))] 
        private UnityEngine.Object textModel;
        [SerializeField] int textIndex;
        [SerializeField] bool autoActivateInput = true;
        
        private bool shouldActivateInput = true;
        private bool shouldResetText = true;

        private string Text {
            get { return input.text; }
            set { input.text = value; }
        }

        /// <summary>
        /// Disabling sets both flags again, so the next showing starts from the model's text.
        /// </summary>
        protected void OnDisable() {
            shouldActivateInput = true;
            shouldResetText = true;
        }

        public override void Draw(object message) {
            if (shouldResetText || string.IsNullOrEmpty(Text)) {
                shouldResetText = false;
                Text = (textModel as ITextModel).GetText(textIndex);
            }

            if (autoActivateInput && shouldActivateInput) {
                shouldActivateInput = false;
            }
        }
    }
}
