/*
 * Scriptable-object base that lets subclasses register callbacks that run once, for the next
 * message of a given exact runtime type. OnMessage routes each message into
 * OneTimeHandlersContainer, which keeps a set of callbacks per Type, calls all of them and then
 * empties the set.
 */
using System;
using System.Collections.Generic;

namespace Zaltarex
{
    public abstract class MessageHandlerScriptableObject : ZaltarexScriptableObject, IMessageHandler
    {
        private OneTimeHandlersContainer handlers = new OneTimeHandlersContainer();

        protected MessageHandlerScriptableObject() {
        }

        public virtual void OnMessage<T>(T message) where T : class
        {
            var type = message.GetType();
            handlers.HandleMessage(type, message);
        }

        protected void RegisterOneTimeHandler(Type type, Action<object> handler) {
            handlers.RegisterOneTimeHandler(type, handler);
        }

        public class OneTimeHandlersContainer
        {
            private Dictionary<Type, HashSet<Action<object>>> oneTimeMessageHandlers = new Dictionary<Type, HashSet<Action<object>>>();

            public OneTimeHandlersContainer() {}

            public void HandleMessage(Type type, object message) {
                if (oneTimeMessageHandlers.ContainsKey(type))
                {
                    var handlers = oneTimeMessageHandlers[type];
                    foreach (var handler in handlers)
                    {
                        handler(message);
                    }
                    // Clearing after the loop makes every handler fire once; a handler must
                    // register again to hear the next message of that type.
                    handlers.Clear();
                }
            }

            public void RegisterOneTimeHandler(Type type, Action<object> handler) {
                HashSet<Action<object>> handlers = oneTimeMessageHandlers.EnsureCollectionForKey<Type, Action<object>, HashSet<Action<object>>>(type);
                // Being a HashSet, registering the same delegate twice before it fires keeps only
                // one entry.
                handlers.Add(handler);
            }
        }
    }
}
