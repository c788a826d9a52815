/*
 * At Awake, hooks the abstract OnClick to the required Button's onClick. A subclass that overrides
 * Awake must call base.Awake to keep that hookup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(Button))]
    public abstract class SimpleButton : MonoBehaviour
    {
        protected Button button;
        
        protected virtual void Awake()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnClick);
        }

        public abstract void OnClick();
    }
}
