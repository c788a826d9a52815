/*
 * Base for view components driven by a UIController on the same object: the controller is cached
 * in Awake, and both hooks do nothing unless overridden.
 */
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.UI.Messages;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(UIController))]
    public abstract class UIView : MonoBehaviour, IUIView
    {
        protected UIController controller;

        protected virtual void Awake()
        {
            controller = GetComponent<UIController>();
        }

        public virtual void OneTimeInitialization() { }

        public virtual void Draw(object message) { }
    }
}
