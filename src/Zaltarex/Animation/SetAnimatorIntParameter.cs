/*
 * Sets a fixed integer Animator parameter each time the object is enabled, using a hash computed
 * in Awake.
 */
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.Animation
{
	[RequireComponent(typeof(Animator))]
	public class SetAnimatorIntParameter : MonoBehaviour
	{
		[SerializeField] private string parameterName;
		[SerializeField] private int valueToSet;
		
		private int parameterHash;
		private Animator animatorComponent;
		
		#region Lifecycle

		protected void Awake() {
			parameterHash = Animator.StringToHash(parameterName);
			animatorComponent = GetComponent<Animator>();
		}
		
		protected void OnEnable() {
			// Runs on every enable, so a later change is undone the next time the object is
			// enabled.
			animatorComponent.SetInteger(parameterHash, valueToSet);
		}
		
		#endregion
	}
}
