using UnityEngine;

namespace Zaltarex.UI {

	/// <summary>A number set from code each time its object is enabled, or when asked to refresh.</summary>
	public abstract class StaticNumberText : MonoBehaviour {

		protected virtual void OnEnable () {
			RefreshValue();
		}

		public void RefreshValue () {
			TextComponent.Set(gameObject, GetValue().ToString());
		}

		public abstract int GetValue ();
	}
}
