/*
 * Two-state button that swaps its Image sprite: the sprite set at Awake is the on image and
 * offImage is the other. Each click calls Toggle and then refreshes the sprite from IsOn, and each
 * draw pass refreshes it too.
 */
using Zaltarex.UX.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(Image))]
    public abstract class ToggleButton : NormalDrawableButton
    {
        [SerializeField]
        private Sprite offImage = default(Sprite);
        private Sprite onImage;
        
        private Image imageComponent;
        protected abstract bool IsOn { get; }

        protected override void Awake()
        {
            base.Awake();
            imageComponent = GetComponent<Image>();
            onImage = imageComponent.sprite;
        }

        public override bool OnDraw()
        {
            if (!base.OnDraw())
                return false;

            // The sprite is updated only when the base check lets the draw continue.
            SetButtonImage();
            return true;
        }

        public override void OnClick()
        {
            Toggle();
            SetButtonImage();
        }

        protected abstract void Toggle();

        protected void SetButtonImage()
        {
            imageComponent.sprite = IsOn ? onImage : offImage;
        }
    }
}
