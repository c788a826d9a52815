/*
 * Declares an editor-creatable generator asset for the request-game-over message, which has no
 * fields and one shared static instance.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Request Game Over", fileName = "RequestGameOverMessage")]
    public class RequestGameOverMessageGenerator : MessageGeneratorNoParameters<RequestGameOverMessage>
    {
    }
    
    public class RequestGameOverMessage
    {
        public static readonly RequestGameOverMessage instance = new RequestGameOverMessage();
    }
}
