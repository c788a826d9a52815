/*
 * Declares a Create-menu generator asset for the request-start-stage-group message, a type without
 * fields that exposes one shared static instance.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product.Gameplay.Stages
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Request Start Stage Group", fileName = "RequestStartStageGroupMessage")]
    public class RequestStartStageGroupMessageGenerator : MessageGeneratorNoParameters<RequestStartStageGroupMessage>
    {
    }
    
    public class RequestStartStageGroupMessage
    {
        public static readonly RequestStartStageGroupMessage instance = new RequestStartStageGroupMessage();
    }
}
