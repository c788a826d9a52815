using Zaltarex.Messages;

namespace Zaltarex {
    /// <summary>Classes that wish to receive messages from their parent <see cref="IMessagesHub"/>
    /// are recommended to extend this interface as a way of decoupling actual logic implementation from
    /// the notion of the parent <see cref="IMessagesHub"/>.
    /// Such classes should not call <see cref="IMessagesHub.AutoSubscribeToParentHub(IMessagesHub, IMessageHandler)"/> directly
    /// though - it is recommended to use helper classes (like those in Zaltarex.Messages namespace).</summary>
    public interface IMessageHandler {
		/// <summary>
		/// T is the caller's compile-time type, so a message held in a base-typed variable arrives
		/// as that base type. Check GetType() when the runtime type matters.
		/// </summary>
		void OnMessage<T> (T message) where T : class;
	}
}
