/*
 * Fires one randomly chosen animator trigger from a configured set each time it plays.
 */
using Zaltarex.Utils;
using UnityEngine;

namespace Product.Effects
{
    public class AnimationEffect : Effect
    {
        [SerializeField]
        private Animator animatorComponent;
        [SerializeField]
        private string[] triggerNames;

        private int[] triggerNameIds;

        protected void Awake()
        {
            // Hashes the names once, so each play passes an int id instead of a string.
            triggerNameIds = new int[triggerNames.Length];
            for (int i = 0; i < triggerNames.Length; i++)
            {
                triggerNameIds[i] = Animator.StringToHash(triggerNames[i]);
            }

            if (animatorComponent == null)
            {
                // Falls back to the first Animator on this object or its children when none is
                // assigned.
                animatorComponent = GetComponentInChildren<Animator>();
            }
        }

        public override void Play()
        {
            animatorComponent.enabled = true;
            animatorComponent.SetTrigger(RandomUtils.ChooseRandom(triggerNameIds));
        }
    }
}
