/*
 * Declares an editor-creatable generator asset for the request-start-stage message, which holds no
 * data and exposes one shared static instance.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Request Start Stage", fileName = "RequestStartStageMessage")]
    public class RequestStartStageMessageGenerator : MessageGeneratorNoParameters<RequestStartStageMessage>
    {
    }
    
    public class RequestStartStageMessage
    {
        public static readonly RequestStartStageMessage instance = new RequestStartStageMessage();
    }
}
