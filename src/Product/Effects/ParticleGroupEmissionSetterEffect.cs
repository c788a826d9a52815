/*
 * Applies emission rates and bursts to a list of particle systems. Each entry with
 * controlActiveState gets a delayed coroutine that sets an active state. The coroutines share a
 * finish counter: the one finishing at one short of the list size toggles clusterParent instead of
 * its own system, when cluster control is on. Reaching the full list size sends the notification.
 */
using System.Collections;
using System.Collections.Generic;
using Zaltarex.Utils;
using UnityEngine;

namespace Product.Effects
{
	public class ParticleGroupEmissionSetterEffect : NotifyingEffect
	{
		[SerializeField] private List<SingleParticleSystemEmissionSettings> particleEmissionSettings;
		[SerializeField] private Transform clusterParent;
		[SerializeField] private bool clusterParentActiveStateControl;
		[ConditionalHide("clusterParentActiveStateControl", true)]
		[SerializeField] private bool activateGameobject;

		/// <summary>
		/// Count of delayed coroutines finished since the last Play, which resets it to 0.
		/// </summary>
		private int particleSystemsDone;

		public override void Play()
		{
			particleSystemsDone = 0;
			foreach (var settings in particleEmissionSettings)
			{
				ParticleSystem.EmissionModule emission = settings.Emission;
				emission.rateOverTime = settings.emissionOverTimeAmount;
				emission.rateOverDistance = settings.emissionOverDistanceAmount;
				// Each entry's bursts replace that system's existing bursts.
				emission.SetBursts(settings.Bursts);

				if (settings.controlActiveState)
				{
					StartCoroutine(WaitToSetActiveState(settings));
				}
			}
		}

		private IEnumerator WaitToSetActiveState(SingleParticleSystemEmissionSettings emissionSettings)
		{
			yield return new WaitForSeconds(emissionSettings.activeStateSetDelay);

			// With 4 entries, the coroutine that finishes when the count is 3 toggles
			// clusterParent, and the others toggle their own systems.
			if (clusterParentActiveStateControl && clusterParent != null && particleSystemsDone == particleEmissionSettings.Count - 1)
			{
				clusterParent.gameObject.SetActive(activateGameobject);
			}
			else if (emissionSettings.controlActiveState)
			{
				emissionSettings._particleSystem.gameObject.SetActive(emissionSettings.activateGameobject);
			}

			// The notification fires once the count equals the list size, which requires every
			// entry to have started this coroutine.
			if (++particleSystemsDone == particleEmissionSettings.Count)
			{
				NotifyEffectOver();
			}
		}

		/// <summary>
		/// Editor menu command that replaces the list with fresh settings for each ParticleSystem
		/// under clusterParent, skipping inactive children.
		/// </summary>
		[ContextMenu("Populate Particle System Cluster Settings")]
		private void PopulateClusterSettings()
		{
			if (clusterParent != null)
			{
				particleEmissionSettings.Clear();
				ParticleSystem[] systems = clusterParent.GetComponentsInChildren<ParticleSystem>();
				foreach (var system in systems)
				{
					particleEmissionSettings.Add(new SingleParticleSystemEmissionSettings(system));
				}
			}
		}
	}
}
