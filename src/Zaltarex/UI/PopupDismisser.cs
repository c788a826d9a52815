using UnityEngine;

namespace Zaltarex.UI {

	/// <summary>Closes the popup it sits in.</summary>
	public class PopupDismisser : MonoBehaviour {

		public virtual void Dismiss () {
			UIManager.instance.HidePopup(ZaltarexMenu.GetParentMenu(gameObject));
		}
	}
}
