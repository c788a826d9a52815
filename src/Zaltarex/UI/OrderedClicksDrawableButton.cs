/*
 * Drawable button whose OnClick is run by ButtonClickOrderHandler at clickExecutionOrder.
 */
using Zaltarex.Audio.UI;
using Zaltarex.UX.UI;
using UnityEngine;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(ButtonClickOrderHandler))]
    public abstract class OrderedClicksDrawableButton : NormalDrawableButton
    {
        public int clickExecutionOrder;

        /// <summary>
        /// Skipping base.Awake keeps OnClick off the Button's onClick. It also skips
        /// DrawableBase.Awake, so the initially-enabled flag is read lazily from activeSelf.
        /// </summary>
        protected override void Awake()
        {
            ButtonClickOrderHandler clickOrder = GetComponent<ButtonClickOrderHandler>();
            clickOrder.RegisterClickCallback(OnClick, clickExecutionOrder);
        }
    }
}
