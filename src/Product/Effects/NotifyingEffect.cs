/*
 * Base for effects that finish after Play returns. Subclasses call NotifyEffectOver to raise
 * OnEffectOver with themselves as the sender; it does nothing if there are no subscribers.
 */
using System;
using UnityEngine;
using Zaltarex;

namespace Product.Effects {
	public abstract class NotifyingEffect : Effect {

		public event Action<NotifyingEffect> OnEffectOver;

		protected void NotifyEffectOver() {
			if (OnEffectOver != null) {
				OnEffectOver(this);
			}
		}
	}
}
