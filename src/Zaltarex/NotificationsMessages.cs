/*
 * Defines a data-free message that asks for notification permission, along with a generator asset
 * type for it that can be created from the asset menu.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Zaltarex
{
    [CreateAssetMenu(menuName = "Messages/Request Allow Notifications", fileName = "RequestAllowNotificationsMessage")]
    public class RequestAllowNotificationsMessageGenerator : MessageGeneratorNoParameters<RequestAllowNotificationsMessage> { }

    public class RequestAllowNotificationsMessage
    {
        /// <summary>
        /// One shared instance is enough because the message carries no data.
        /// </summary>
        public static readonly RequestAllowNotificationsMessage instance = new RequestAllowNotificationsMessage();
    }
}
