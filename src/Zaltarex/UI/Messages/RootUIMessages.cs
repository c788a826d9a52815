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

	/// <summary>Sent on the global hub when a popup is pushed over the current menu.</summary>
	public class PopupShownMessage {
		public PopupShownMessage (string uiName) {
			UIName = uiName;
		}

		public string UIName { get; private set; }
	}

	/// <summary>Asks the MVC UI manager to load (if needed) and show a root UI, handing it the parameters.</summary>
	public class RequestShowUIMessage {
		public RequestShowUIMessage (string uiName, UIParameters parameters = null) {
			UIName = uiName;
			Parameters = parameters;
		}

		public string UIName { get; private set; }
		public UIParameters Parameters { get; private set; }
	}

	/// <summary>Asks the MVC UI manager to hide a root UI on the next frame.</summary>
	public class RequestHideUIMessage {
		public RequestHideUIMessage (string uiName) {
			UIName = uiName;
		}

		public string UIName { get; private set; }
	}

	/// <summary>Asks the MVC UI manager to load a root UI in the background, hidden.</summary>
	public class RequestLoadUIAsyncMessage {
		public RequestLoadUIAsyncMessage (string uiName) {
			UIName = uiName;
		}

		public string UIName { get; private set; }
	}

	/// <summary>Sent when a root UI asked for with <see cref="RequestLoadUIAsyncMessage"/> has loaded.</summary>
	public class UILoadedAsyncMessage {
		public UILoadedAsyncMessage (string uiName) {
			UIName = uiName;
		}

		public string UIName { get; private set; }
	}
}
