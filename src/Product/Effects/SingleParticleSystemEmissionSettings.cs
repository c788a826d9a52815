/*
 * Serializable emission settings for one particle system: rates over time and distance, burst
 * settings, and an optional delayed change of active state. The setter effects read Emission and
 * Bursts and then apply them to the system.
 */
using System;
using Zaltarex.Utils;
using UnityEngine;

namespace Product.Effects
{
	[Serializable]
	public class SingleParticleSystemEmissionSettings
	{
		public ParticleSystem _particleSystem;
		public int emissionOverTimeAmount;
		public int emissionOverDistanceAmount;
		public ParticleSystemBurstSettings[] burstSettings;

		[Header("Set Gameobject Active State")]
		public bool controlActiveState;
		[ConditionalHide("controlActiveState", true)]
		public bool activateGameobject;
		[ConditionalHide("controlActiveState", true)]
		public float activeStateSetDelay = 1f;

		private ParticleSystem.Burst[] bursts;
		private ParticleSystem.EmissionModule emissionModule;
		private bool emissionModuleCached;

		public SingleParticleSystemEmissionSettings()
		{
		}

		public SingleParticleSystemEmissionSettings(ParticleSystem particleSystem)
		{
			_particleSystem = particleSystem;
		}

		/// <summary>
		/// Returns the system's emission module, or a default one when no system is assigned.
		/// </summary>
		public ParticleSystem.EmissionModule Emission
		{
			get
			{
				if (!emissionModuleCached && _particleSystem != null)
				{
					emissionModule = _particleSystem.emission;
				}

				return emissionModule;
			}
		}

		/// <summary>
		/// Built on first read and then cached, so later edits to burstSettings are not picked up.
		/// Settings (0, 10) and (0.5, 20) become bursts of 10 particles at 0 s and 20 particles at
		/// 0.5 s.
		/// </summary>
		public ParticleSystem.Burst[] Bursts
		{
			get
			{
				if (bursts == null)
				{
					bursts = new ParticleSystem.Burst[burstSettings.Length];
					for (int i = 0; i < burstSettings.Length; i++)
					{
						bursts[i] = new ParticleSystem.Burst(burstSettings[i].burstTime, burstSettings[i].burstAmount);
					}
				}

				return bursts;
			}
		}
	}
}
