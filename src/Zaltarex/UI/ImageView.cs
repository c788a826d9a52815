/*
 * View that sets an Image's sprite from an ISpriteModel at a fixed index on each Draw, ignoring
 * the message.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
	public class ImageView : UIView {
		[SerializeField] Image image;
        [SerializeField, ImplementsAllInterfaces(typeof(ISpriteModel))] 
        private UnityEngine.Object spriteModel;
        [SerializeField] int spriteIndex;


        
        protected override void Awake() {
            base.Awake();
            this.InitReferenceToComponentInChildren(ref image);
        }
        
        public override void Draw(object message) {
            var spriteModel = this.spriteModel as ISpriteModel;
            // The sprite is read from the model on every Draw, so a change in the model shows on
            // the next draw.
            image.sprite = spriteModel.GetSprite(spriteIndex);
        }
	}
}
