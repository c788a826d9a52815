/*
 * Declares a generator asset for the data-less request-continue-stage message, which
 * MainBlobController answers with the continue animation and the aim line.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Request Continue Stage", fileName = "RequestContinueStageMessage")]
    public class RequestContinueStageMessageGenerator : MessageGeneratorNoParameters<RequestContinueStageMessage>
    {
    }
    
    public class RequestContinueStageMessage
    {
        public static readonly RequestContinueStageMessage instance = new RequestContinueStageMessage();
    }
}
