/*
 * Routes OnClick through ButtonClickOrderHandler, so it runs at clickExecutionOrder among the
 * other registered callbacks.
 */
using Zaltarex.Audio.UI;
using Zaltarex.UX.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(ButtonClickOrderHandler))]
    public abstract class OrderedClicksButton : NormalButton
    {
        public int clickExecutionOrder;
            
        /// <summary>
        /// Does not call base.Awake, so OnClick is registered only with the handler and is not also
        /// added as an onClick listener, which would run it twice.
        /// </summary>
        protected override void Awake()
        {
            ButtonClickOrderHandler clickOrder = GetComponent<ButtonClickOrderHandler>();
            clickOrder.RegisterClickCallback(OnClick, clickExecutionOrder);
        }
    }
}
