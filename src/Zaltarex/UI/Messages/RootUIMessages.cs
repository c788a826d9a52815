namespace Zaltarex.UI.Messages {

	/// <summary>Sent on the global hub when a root UI (menu or popup) has been drawn on screen.</summary>
	public class RootUIShownMessage {
		public RootUIShownMessage (string uiName) {
			UIName = uiName;
		}

		public string UIName { get; private set; }
	}

	/// <summary>Sent on the global hub when a root UI (menu or popup) is taken off the screen.</summary>
	public class RootUIHiddenMessage {
		public RootUIHiddenMessage (string uiName) {
			UIName = uiName;
		}

		public string UIName { get; private set; }
	}
}
