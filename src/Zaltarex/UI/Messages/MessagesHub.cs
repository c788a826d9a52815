using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Messages;

namespace Zaltarex.UI.Messages {

	/// <summary>Per-UI hub: delivers each dispatched message to the handlers subscribed to its runtime
	/// type, then to the global subscribers. A hub is itself a handler, so a message passed to
	/// <see cref="OnMessage{T}"/> is dispatched on it.</summary>
	public class MessagesHub : MonoBehaviour, IMessagesHub {

		private readonly Dictionary<Type, List<IMessageHandler>> subscribersByType = new Dictionary<Type, List<IMessageHandler>>();
		private readonly List<IMessageHandler> globalSubscribers = new List<IMessageHandler>();

		private IMessagesHub parentHub;
		private IMessageHandler parentHubForwarder;

		/// <summary>
		/// A handler is kept once per type, so subscribing it again changes nothing. On a hub
		/// attached to a parent, the forwarder is subscribed to the parent for the same type.
		/// </summary>
		public void Subscribe (Type messageType, IMessageHandler subscriber) {
			List<IMessageHandler> subscribers;
			if (!subscribersByType.TryGetValue(messageType, out subscribers)) {
				subscribers = new List<IMessageHandler>();
				subscribersByType[messageType] = subscribers;
			}
			if (!subscribers.Contains(subscriber)) {
				subscribers.Add(subscriber);
			}
			SubscribeForwarderToParent(messageType);
		}

		public void Subscribe<T> (IMessageHandler subscriber) where T : class {
			Subscribe(typeof(T), subscriber);
		}

		/// <summary>
		/// The forwarder stays subscribed to the parent hub: it may have subscribed to the same type
		/// for itself, and a message nobody here wants is simply dropped.
		/// </summary>
		public void Unsubscribe (Type messageType, IMessageHandler subscriber) {
			List<IMessageHandler> subscribers;
			if (subscribersByType.TryGetValue(messageType, out subscribers)) {
				subscribers.Remove(subscriber);
			}
		}

		public void Unsubscribe<T> (IMessageHandler subscriber) where T : class {
			Unsubscribe(typeof(T), subscriber);
		}

		public void SubscribeGlobalSubscriber (IMessageHandler subscriber) {
			if (!globalSubscribers.Contains(subscriber)) {
				globalSubscribers.Add(subscriber);
			}
		}

		public void UnsubscribeGlobalSubscriber (IMessageHandler subscriber) {
			globalSubscribers.Remove(subscriber);
		}

		/// <summary>
		/// Matches the exact runtime type only. A CompoundMessage is never delivered itself: each
		/// message inside it is dispatched in order.
		/// </summary>
		public void Dispatch<T> (T message) where T : class {
			var compound = message as CompoundMessage;
			if (compound != null) {
				foreach (var innerMessage in compound.Messages) {
					Dispatch(innerMessage);
				}
				return;
			}

			List<IMessageHandler> subscribers;
			if (subscribersByType.TryGetValue(message.GetType(), out subscribers)) {
				Deliver(subscribers, message);
			}
			Deliver(globalSubscribers, message);
		}

		/// <summary>
		/// Messages passed down from a parent hub (or any other sender) are dispatched here.
		/// </summary>
		public void OnMessage<T> (T message) where T : class {
			Dispatch(message);
		}

		/// <summary>
		/// Makes this hub a child of parentHub: for every type subscribed here, now or later,
		/// messageHandler is subscribed to parentHub, and it is expected to pass those messages
		/// on to this hub (UIController does, while its object is active).
		/// </summary>
		public void AutoSubscribeToParentHub (IMessagesHub parentHub, IMessageHandler messageHandler) {
			this.parentHub = parentHub;
			parentHubForwarder = messageHandler;
			foreach (var messageType in subscribersByType.Keys) {
				SubscribeForwarderToParent(messageType);
			}
		}

		protected void OnDestroy () {
			if (parentHub == null) return;
			foreach (var messageType in subscribersByType.Keys) {
				parentHub.Unsubscribe(messageType, parentHubForwarder);
			}
			parentHub = null;
		}

		/// <summary>
		/// One-time initialization and refresh are not requested from the parent: the forwarding
		/// controller passes them down itself, after handling them, and refreshes only when it is
		/// set to.
		/// </summary>
		private void SubscribeForwarderToParent (Type messageType) {
			if (parentHub == null) return;
			if (messageType == typeof(UIOneTimeInitializationMessage) || messageType == typeof(UIRefreshMessage)) return;
			parentHub.Subscribe(messageType, parentHubForwarder);
		}

		/// <summary>
		/// Works on a copy, so handlers may subscribe or unsubscribe while a message is delivered:
		/// every handler subscribed when the dispatch began gets the message, one added meanwhile
		/// waits for the next message.
		/// </summary>
		private static void Deliver<T> (List<IMessageHandler> subscribers, T message) where T : class {
			if (subscribers.Count == 0) return;
			foreach (var subscriber in subscribers.ToArray()) {
				subscriber.OnMessage(message);
			}
		}
	}
}
