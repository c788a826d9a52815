namespace Zaltarex.UI.Messages {

	/// <summary>Sent once to a root UI right after it is created, before its first refresh.</summary>
	public class UIOneTimeInitializationMessage {
		public static readonly UIOneTimeInitializationMessage instance = new UIOneTimeInitializationMessage();
	}

	/// <summary>Asks the views under a root UI to redraw.</summary>
	public class UIRefreshMessage {
		public static readonly UIRefreshMessage instance = new UIRefreshMessage();
	}
}
