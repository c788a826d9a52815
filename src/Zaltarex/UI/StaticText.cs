using UnityEngine;

namespace Zaltarex.UI {

	/// <summary>A text set from code each time its object is enabled, or when asked to refresh.</summary>
	public abstract class StaticText : MonoBehaviour {

		protected virtual void OnEnable () {
			RefreshValue();
		}

		public void RefreshValue () {
			TextComponent.Set(gameObject, GetText());
		}

		public abstract string GetText ();
	}
}
