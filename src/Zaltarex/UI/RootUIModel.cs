using UnityEngine;

namespace Zaltarex.UI {

	/// <summary>The data a root UI was shown with. The MVC UI manager hands it the parameters of each show,
	/// before the root redraws.</summary>
	public class RootUIModel : MonoBehaviour, IModel {

		public UIParameters Parameters { get; private set; }

		public virtual void InitWithParameters (UIParameters parameters) {
			Parameters = parameters;
		}
	}
}
