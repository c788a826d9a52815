/*
 * Declares an editor-creatable generator asset for the request-advance-stage message, which holds
 * no data and has a single shared static instance.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product.Gameplay.Stages
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Request Advance Stage", fileName = "RequestAdvanceStageMessage")]
    public class RequestAdvanceStageMessageGenerator : MessageGeneratorNoParameters<RequestAdvanceStageMessage>
    {
    }
    
    public class RequestAdvanceStageMessage
    {
        public static readonly RequestAdvanceStageMessage instance = new RequestAdvanceStageMessage();
    }
}
