/*
 * UI view that is also a message generator: it builds messages from its configured generators and
 * hands them out wrapped in a CompoundMessage. Messages are built at one-time initialisation, and
 * again on every Draw when cacheOnDraw is set. New wraps the cached array each time and does not
 * generate fresh messages.
 */
using System;
using UnityEngine;
using Zaltarex;
using Zaltarex.Utils;

namespace Zaltarex.Messages
{
    public class MessagesCacher : UI.UIView, IMessageGenerator {
        [Tooltip("If false, will only cache on OneTimeInitialization")]
        [SerializeField] private bool cacheOnDraw = false;
        [SerializeField, ImplementsAllInterfaces(typeof(IMessageGenerator))]
        private UnityEngine.Object[] messages;

        private object[] cachedMessages;

        public MessagesCacher() {}

        public object New() {
            return new CompoundMessage(cachedMessages);
        }

        public Type GetMessageType() {
            return typeof(CompoundMessage);
        }

        public override void OneTimeInitialization() {
            CacheMessage();
        }

        public override void Draw(object message) {
            if (cacheOnDraw) CacheMessage();
        }

        private void CacheMessage() {
            cachedMessages = new object[messages.Length];
            for (int i = 0; i < messages.Length; i++)
            {
                var generator = messages[i] as IMessageGenerator;
                cachedMessages[i] = generator.New();
            }
        }
    }
}
