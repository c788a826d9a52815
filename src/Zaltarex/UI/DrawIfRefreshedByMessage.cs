/*
 * The draw decision depends on the message that triggered the refresh. If its type matches the
 * message type of any generator in showOnMessages, the result is showIfRefreshedByMessage;
 * otherwise it is the inverse.
 */
using System;
using Zaltarex.Messages;
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    /// <summary>
    /// IgnoreShouldDraw by default
    /// </summary>
    public class DrawIfRefreshedByMessage : ShouldDrawBase
    {
        [Tooltip("Any other refresh message will cause the UI to hide")]
        [ImplementsAllInterfaces(typeof(IMessageGenerator))]
        [SerializeField]
        private UnityEngine.Object[] showOnMessages;
        [SerializeField]
        private bool showIfRefreshedByMessage = true;
        
        public override bool ShouldDraw(object message = null)
        {
            if (message != null)
            {
                Type messageType = message.GetType();
                for (int i = 0; i < showOnMessages.Length; i++)
                {
                    if (messageType == (showOnMessages[i] as IMessageGenerator).GetMessageType())
                    {
                        return showIfRefreshedByMessage;
                    }
                }
            }

            // A null message or an unmatched type gives the opposite result. With the default
            // true, the UI shows only for listed messages and hides on any other refresh.
            return !showIfRefreshedByMessage;
        }
    }
}
