using UnityEngine;

namespace Zaltarex.Utils
{
	public static class GraphicsUtils
	{
		/// <summary>Marks "the state the layer is in now" in place of a state hash.</summary>
		private const int CURRENT_STATE = int.MinValue;

		/// <summary>
		/// Plays a state from a normalized point of its length (0 is the start, 1 the end). By
		/// default it jumps within the state the layer is already playing.
		/// </summary>
		public static void PlayFromNormalizedTime(this Animator animator, float normalizedTime, int stateNameHash = CURRENT_STATE, int layer = 0)
		{
			if (stateNameHash == CURRENT_STATE)
			{
				stateNameHash = animator.GetCurrentAnimatorStateInfo(layer).shortNameHash;
			}
			animator.Play(stateNameHash, layer, normalizedTime);
		}
	}
}
