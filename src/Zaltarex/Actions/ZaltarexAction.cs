using UnityEngine;

namespace Zaltarex.Actions
{
	/// <summary>Base for a component that does one thing when a trigger activates it.</summary>
	public abstract class ZaltarexAction : MonoBehaviour, IZaltarexAction
	{
		public void ActivateAction()
		{
			_ActivateAction();
		}

		protected abstract void _ActivateAction();
	}
}
