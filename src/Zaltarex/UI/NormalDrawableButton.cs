/*
 * Drawable counterpart of NormalButton. It takes part in the draw pass through DrawableBase and,
 * at Awake, wires its Button's onClick to the abstract OnClick.
 */
using Zaltarex.Audio.UI;
using Zaltarex.UX.UI;

using UnityEngine;
using UnityEngine.UI;

using Zaltarex.Messages;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(ClickSound))]
    [RequireComponent(typeof(ClickVibration))]
    [RequireComponent(typeof(Animator))]
    public abstract class NormalDrawableButton : DrawableBase
    {
        protected Button button;
        
        protected override void Awake()
        {
            base.Awake();
            button = GetComponent<Button>();
            button.onClick.AddListener(OnClick);
        }

        public abstract void OnClick();
    }
}
