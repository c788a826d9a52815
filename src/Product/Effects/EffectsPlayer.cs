using System;
using System.Collections.Generic;
using UnityEngine;

namespace Product.Effects
{
	public class EffectsPlayer : MonoBehaviour
	{
		public event Action OnEffectsOver;

		private Effect[] effects;
		private NotifyingEffect[] notifyingEffects;

		/// <summary>
		/// Notifying effects still pending for the current play; OnEffectsOver fires when it
		/// empties.
		/// </summary>
		private HashSet<NotifyingEffect> effectsToWaitFor;

		protected void Awake()
		{
			effects = GetComponents<Effect>();
			notifyingEffects = GetComponents<NotifyingEffect>();

			foreach (NotifyingEffect notifyingEffect in notifyingEffects)
			{
				notifyingEffect.OnEffectOver += OnEffectOver;
			}
		}

		[ContextMenu("Play")]
		public void Play()
		{
			if (notifyingEffects.Length > 0)
			{
				// The set is filled before effects play, so an effect finishing synchronously is
				// already tracked.
				effectsToWaitFor = new HashSet<NotifyingEffect>(notifyingEffects);
			}

			foreach (Effect effect in effects)
			{
				effect.Play();
			}

			// With no notifying effects nothing will report completion, so the event fires
			// straight away.
			if (OnEffectsOver != null && notifyingEffects.Length == 0)
			{
				OnEffectsOver();
			}
		}

		private void OnEffectOver(NotifyingEffect effect)
		{
			// Ignores completions that arrive before the first Play, and those of effects this play
			// no longer waits for, so the event fires once per play.
			if (effectsToWaitFor == null || !effectsToWaitFor.Remove(effect))
			{
				return;
			}

			if (OnEffectsOver != null && effectsToWaitFor.Count == 0)
			{
				OnEffectsOver();
			}
		}
	}
}
