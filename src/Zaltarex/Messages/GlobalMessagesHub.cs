using UnityEngine;
using Zaltarex.UI.Messages;

namespace Zaltarex.Messages {

	/// <summary>The game-wide hub. It is created on first use, on its own object kept across
	/// scene loads.</summary>
	public class GlobalMessagesHub : MessagesHub {

		private static GlobalMessagesHub instance;

		public static GlobalMessagesHub Instance {
			get {
				if (instance == null) {
					var hubObject = new GameObject("GlobalMessagesHub");
					SingletonsContainer.MakeSingleton(hubObject.transform);
					instance = hubObject.AddComponent<GlobalMessagesHub>();
				}
				return instance;
			}
		}
	}
}
