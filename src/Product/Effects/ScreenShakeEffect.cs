/*
 * Shakes the shared camera by shakeAmount for duration.
 */
using UnityEngine;

namespace Product.Effects
{
	public class ScreenShakeEffect : Effect
	{
		[SerializeField] private float shakeAmount;
		[SerializeField] private float duration;
		
		public override void Play()
		{
			GameReferences.Instance.cameraShaker.Shake(shakeAmount, duration);
		}
	}
}
