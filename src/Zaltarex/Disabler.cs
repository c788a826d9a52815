using UnityEngine;

namespace Zaltarex
{
	/// <summary>
	/// Lets an animation turn its object off when it ends: the animation's last event calls Disable.
	/// </summary>
	public class Disabler : MonoBehaviour
	{
		public void Disable()
		{
			gameObject.SetActive(false);
		}
	}
}
