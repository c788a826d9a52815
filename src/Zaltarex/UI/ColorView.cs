/*
 * View that sets a Graphic's color from an IColorModel at a fixed index on every Draw, ignoring
 * the message.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zaltarex.Audio;
using Zaltarex.Messages;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    public class ColorView : UIView {
    	[SerializeField] Graphic graphic;
        [SerializeField, ImplementsAllInterfaces(typeof(IColorModel))] 
        private UnityEngine.Object colorModel;
        [SerializeField] int colorIndex;

        protected override void Awake() {
            base.Awake();
            this.InitReferenceToComponentInChildren(ref graphic);
        }

        public override void Draw(object message) {
            // The model is held as UnityEngine.Object for the inspector and cast to the interface
            // at draw time.
            var colorModel = this.colorModel as IColorModel;
        	graphic.color = colorModel.GetColor(colorIndex);
        }
    }
}
