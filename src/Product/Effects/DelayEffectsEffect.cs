/*
 * Plays every Effect found on a holder object after a fixed delay in seconds, then signals
 * completion.
 */
using Zaltarex.Utils;
using System;
using UnityEngine;

namespace Product.Effects
{
    public class DelayEffectsEffect : NotifyingEffect
    {
        [SerializeField]
        private GameObject effectsHolder;
        [SerializeField]
        private float delay;

        private Effect[] effects;

        private Action lastPlayCallback;

        protected void Awake()
        {
            effects = effectsHolder.GetComponents<Effect>();
        }

        public override void Play()
        {
            if (lastPlayCallback == null)
            {
                // Built once and reused, so repeated plays do not allocate a new delegate.
                lastPlayCallback = new Action(() => { PlayEffects(); });
            }

            // Hosted on the game controller instance rather than on this component; each call
            // schedules its own delayed run.
            CoroutineUtils.DelaySeconds(Zaltarex.GameController.Instance, lastPlayCallback, delay);
        }

        private void PlayEffects()
        {
            foreach (Effect effect in effects)
            {
                effect.Play();
            }

            NotifyEffectOver();
        }
    }
}
