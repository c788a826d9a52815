/*
 * Applies emission rates and bursts to one particle system. When controlActiveState is set, it
 * then toggles the system's GameObject after a delay and notifies listeners that the effect is
 * over.
 */
using System.Collections;
using UnityEngine;

namespace Product.Effects
{
	public class ParticleEmissionSetterEffect : NotifyingEffect
	{
		[SerializeField] private SingleParticleSystemEmissionSettings singleSystemEmissionSettings;

		public override void Play()
		{
			ParticleSystem.EmissionModule emission = singleSystemEmissionSettings.Emission;
			// The local EmissionModule copy writes through to the system, so these assignments
			// take effect without assigning the module back.
			emission.rateOverTime = singleSystemEmissionSettings.emissionOverTimeAmount;
			emission.rateOverDistance = singleSystemEmissionSettings.emissionOverDistanceAmount;
			// Replaces all of the system's bursts with those built from burstSettings.
			emission.SetBursts(singleSystemEmissionSettings.Bursts);

			if (singleSystemEmissionSettings.controlActiveState)
			{
				StartCoroutine(WaitToSetActiveState(singleSystemEmissionSettings));
			}
		}

		private IEnumerator WaitToSetActiveState(SingleParticleSystemEmissionSettings emissionSettings)
		{
			// Without controlActiveState this coroutine never starts, so no completion
			// notification is sent.
			yield return new WaitForSeconds(emissionSettings.activeStateSetDelay);
			emissionSettings._particleSystem.gameObject.SetActive(emissionSettings.activateGameobject);
			NotifyEffectOver();
		}
	}
}
