/*
 * Switches one particle system's emission on or off. When controlActiveState is set, it also sets
 * the system's GameObject active state after a delay and then reports that the effect is over.
 */
using System.Collections;
using UnityEngine;

namespace Product.Effects
{
	public class ParticleEmissionEnablerEffect : NotifyingEffect
	{
		[SerializeField] private ParticleSystemEnablingSettings systemEmissionSettings;

		public override void Play()
		{
			// EmissionModule is a struct handle, so setting enabled on this local copy writes
			// through to the particle system.
			ParticleSystem.EmissionModule emission = systemEmissionSettings.Emission;
			emission.enabled = systemEmissionSettings.enableEmission;

			if (systemEmissionSettings.controlActiveState)
			{
				StartCoroutine(WaitToSetActiveState(systemEmissionSettings));
			}
		}

		private IEnumerator WaitToSetActiveState(ParticleSystemEnablingSettings emissionSettings)
		{
			// Notification comes only from this coroutine, so without controlActiveState the
			// effect never reports that it is over.
			yield return new WaitForSeconds(systemEmissionSettings.activeStateSetDelay);
			emissionSettings._particleSystem.gameObject.SetActive(systemEmissionSettings.activateGameobject);
			NotifyEffectOver();
		}
	}
}
