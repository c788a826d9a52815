/*
 * On click, at the given order among the ButtonClickOrderHandler callbacks, redraws the target
 * through ZaltarexMenu.DrawUI without forcing, so the target's own draw checks decide what shows.
 */
using UnityEngine;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(ButtonClickOrderHandler))]
    public class RedrawMenuButton : MonoBehaviour
    {
        public GameObject target;
        public int clickExecutionOrder = 1;
        
        protected void Awake()
        {
            ButtonClickOrderHandler clickOrder = GetComponent<ButtonClickOrderHandler>();
            clickOrder.RegisterClickCallback(OnClick, clickExecutionOrder);
        }

        private void OnClick()
        {
            ZaltarexMenu.DrawUI(target, false, false);
        }
    }
}
