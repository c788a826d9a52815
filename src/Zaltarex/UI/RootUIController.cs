using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.UI.Messages;

namespace Zaltarex.UI {

	/// <summary>Sits on the root object of a menu or popup loaded by the MVC UI manager. Every message it is
	/// handed goes out on the root's own hub, to the UI controllers and views below it.</summary>
	[RequireComponent(typeof(MessagesHub))]
	public class RootUIController : MonoBehaviour, IMessageHandler {

		private MessagesHub messagesHub;

		public RootUIModel Model {
			get { return GetComponent<RootUIModel>(); }
		}

		public virtual void OnMessage<T> (T message) where T : class {
			if (messagesHub == null) {
				messagesHub = GetComponent<MessagesHub>();
			}
			messagesHub.Dispatch(message);
		}
	}
}
