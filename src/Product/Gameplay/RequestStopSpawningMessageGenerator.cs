/*
 * Declares a Create-menu generator asset for the request-stop-spawning message. The message has no
 * fields and one shared static instance.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product.Gameplay
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Request Stop Spawning", fileName = "RequestStopSpawningMessage")]
    public class RequestStopSpawningMessageGenerator : MessageGeneratorNoParameters<RequestStopSpawningMessage>
    {
    }
    
    public class RequestStopSpawningMessage
    {
        public static readonly RequestStopSpawningMessage instance = new RequestStopSpawningMessage();
    }
}
