/*
 * Plays every listed effect in order when the action is activated.
 */
using Zaltarex.Actions;

namespace Product.Effects
{
	public class PlayEffectAction : ZaltarexAction
	{
		[UnityEngine.SerializeField] private Effect[] effects;

		protected override void _ActivateAction()
		{
			foreach (var effect in effects)
			{
				effect.Play();
			}
		}
	}
}
