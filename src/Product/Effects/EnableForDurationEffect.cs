/*
 * Shows an object for a set number of seconds, then hides it and reports completion.
 */
using Zaltarex.UI;
using Zaltarex.Utils;
using UnityEngine;

namespace Product.Effects
{
    public class EnableForDurationEffect : NotifyingEffect
    {
        [SerializeField]
        private GameObject objectToEnable;
        [SerializeField]
        private float duration;

        public override void Play()
        {
            // Deactivating first restarts the object's enable cycle even when it is already
            // active.
            objectToEnable.SetActive(false);
            objectToEnable.SetActive(true);

            CoroutineUtils.DelaySeconds(Zaltarex.GameController.Instance, Hide, duration);
        }

        private void Hide()
        {
            // The object may be destroyed during the wait; completion is still reported either
            // way.
            if (Utilities.IsGameObjectAlive(objectToEnable))
            {
                objectToEnable.SetActive(false);
            }
            NotifyEffectOver();
        }
    }
}
