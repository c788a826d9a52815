/*
 * Sets one object active or inactive when played, and reports completion at once because the
 * change is immediate.
 */
using UnityEngine;

namespace Product.Effects
{
    public class EnableDisableEffect : NotifyingEffect
    {
        [SerializeField]
        private GameObject objectToEnable;
        [SerializeField]
        private bool enableObject;

        public override void Play()
        {
            objectToEnable.SetActive(enableObject);
            NotifyEffectOver();
        }
    }
}
