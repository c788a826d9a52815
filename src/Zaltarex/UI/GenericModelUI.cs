/*
 * Gives a drawable a model component of type T. It is taken from the inspector or, when unset,
 * looked up at Awake on this object or its parents.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Zaltarex.UI {
    public abstract class GenericModelUI<T> : DrawableBase where T : MonoBehaviour
    {
        [Header("Optional")]
        [SerializeField]
        protected T model = default(T);

        protected override void Awake()
        {
            base.Awake();

            if (model == null)
            {
                model = GetComponentInParent<T>();
            }
        }
    }

}
