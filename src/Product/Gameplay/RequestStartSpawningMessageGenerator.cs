/*
 * Declares a Create-menu generator asset for the request-start-spawning message, which holds no
 * data and offers a single shared static instance.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product.Gameplay
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Request Start Spawning", fileName = "RequestStartSpawningMessage")]
    public class RequestStartSpawningMessageGenerator : MessageGeneratorNoParameters<RequestStartSpawningMessage>
    {
    }
    
    public class RequestStartSpawningMessage
    {
        public static readonly RequestStartSpawningMessage instance = new RequestStartSpawningMessage();
    }
}
