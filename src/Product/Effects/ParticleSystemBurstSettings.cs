/*
 * One emission burst, given as a time and a particle count, which
 * SingleParticleSystemEmissionSettings.Bursts turns into a ParticleSystem.Burst.
 */
using System;

namespace Product.Effects
{
	[Serializable]
	public class ParticleSystemBurstSettings
	{
		public float burstTime;
		public int burstAmount = 10;
	}
}
