/*
 * Enables or disables emission on a list of particle systems. Each entry with controlActiveState
 * gets a delayed coroutine that sets an active state. The coroutines share a counter: the one that
 * finishes when the count is one short of the list size toggles clusterParent instead of its own
 * system, when cluster control is on. The notification is sent when the count equals the list
 * size.
 */
using System.Collections;
using System.Collections.Generic;
using Zaltarex.Utils;
using UnityEngine;

namespace Product.Effects
{
	public class ParticleGroupEmissionEnableEffect : NotifyingEffect
	{
		[SerializeField] private List<ParticleSystemEnablingSettings> particleEmissionSettings;
		[SerializeField] private Transform clusterParent;
		[SerializeField] private bool clusterParentActiveStateControl;
		[ConditionalHide("clusterParentActiveStateControl", true)]
		[SerializeField] private bool activateGameobject;

		/// <summary>
		/// Number of delayed coroutines that have finished since the last Play; Play resets it to
		/// 0.
		/// </summary>
		private int particleSystemsDone;

		public override void Play()
		{
			particleSystemsDone = 0;
			foreach (var settings in particleEmissionSettings)
			{
				ParticleSystem.EmissionModule emission = settings.Emission;
				emission.enabled = settings.enableEmission;

				if (settings.controlActiveState)
				{
					StartCoroutine(WaitToSetActiveState(settings));
				}
			}
		}

		private IEnumerator WaitToSetActiveState(ParticleSystemEnablingSettings emissionSettings)
		{
			yield return new WaitForSeconds(emissionSettings.activeStateSetDelay);

			// With 3 entries, the first two coroutines to finish toggle their own systems, and the
			// third, seeing a count of 2, toggles clusterParent.
			if (clusterParentActiveStateControl && clusterParent != null && particleSystemsDone == particleEmissionSettings.Count - 1)
			{
				clusterParent.gameObject.SetActive(activateGameobject);
			}
			else if (emissionSettings.controlActiveState)
			{
				emissionSettings._particleSystem.gameObject.SetActive(emissionSettings.activateGameobject);
			}

			// The notification is sent only once the count reaches the list size, so every entry
			// must have run this coroutine.
			if (++particleSystemsDone == particleEmissionSettings.Count)
			{
				NotifyEffectOver();
			}
		}

		/// <summary>
		/// Editor menu command that rebuilds the list from every ParticleSystem under
		/// clusterParent, including one on clusterParent itself but not those on inactive children;
		/// previous settings are lost.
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
					particleEmissionSettings.Add(new ParticleSystemEnablingSettings(system));
				}
			}
		}
	}
}
