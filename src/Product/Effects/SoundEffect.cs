/*
 * Plays the configured audio event.
 */
using UnityEngine;
using Zaltarex.Audio;

namespace Product.Effects
{
	public class SoundEffect : Effect
	{
		[SerializeField] private AudioEvent audioEvent;

		public override void Play()
		{
			audioEvent.Play();
		}
	}
}
