/*
 * Plays the assigned particle system, including its child systems, when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI
{
    public class ParticleEffectButton : NormalButton
    {
        public ParticleSystem particleEffect;
        
        public override void OnClick()
        {
            particleEffect.Play(true);
        }
    }
}
