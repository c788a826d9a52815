/*
 * Hub contract for type-keyed message routing: handlers subscribe per message type, either by Type
 * or by generic parameter, or subscribe globally, and Dispatch sends a message out. Because the
 * hub is itself an IMessageHandler, it can be subscribed to a parent hub.
 */
using System;

namespace Zaltarex.Messages {

	/// <summary>A hub which dispatches messages to the handlers subscribed to their types.</summary>
	public interface IMessagesHub : IMessageHandler {

		void Subscribe (Type messageType, IMessageHandler subscriber);
		void Subscribe<T> (IMessageHandler subscriber) where T : class;

		void Unsubscribe (Type messageType, IMessageHandler subscriber);
		void Unsubscribe<T> (IMessageHandler subscriber) where T : class;

		void SubscribeGlobalSubscriber (IMessageHandler subscriber);
		void UnsubscribeGlobalSubscriber (IMessageHandler subscriber);

		void Dispatch<T> (T message) where T : class;

		void AutoSubscribeToParentHub (IMessagesHub parentHub, IMessageHandler messageHandler);

	}
}
