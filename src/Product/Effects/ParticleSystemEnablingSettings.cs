/*
 * Serializable settings for one particle system: whether to enable its emission, and whether to
 * set its GameObject active state after a delay. The enabler effects read these fields and write
 * through the Emission handle.
 */
using System;
using Zaltarex.Utils;
using UnityEngine;

namespace Product.Effects
{
	[Serializable]
	public class ParticleSystemEnablingSettings
	{
		public ParticleSystem _particleSystem;
		public bool enableEmission;

		[Header("Set Gameobject Active State")]
		public bool controlActiveState;
		[ConditionalHide("controlActiveState", true)]
		public bool activateGameobject;
		[ConditionalHide("controlActiveState", true)]
		public float activeStateSetDelay;

		private ParticleSystem.EmissionModule emissionModule;
		private bool emissionModuleCached;

		/// <summary>
		/// Used by the cluster populate commands, which fill in only the system and leave every
		/// flag at its default.
		/// </summary>
		public ParticleSystemEnablingSettings(ParticleSystem particleSystem)
		{
			_particleSystem = particleSystem;
		}

		/// <summary>
		/// Returns the system's emission module, or a default module when no system is assigned.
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
	}
}
