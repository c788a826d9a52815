/*
 * Declares an editor-creatable generator asset for the request-continue-spawning message, a type
 * with no fields that exposes one shared static instance.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product.Gameplay
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Request Continue Spawning", fileName = "RequestContinueSpawningMessage")]
    public class RequestContinueSpawningMessageGenerator : MessageGeneratorNoParameters<RequestContinueSpawningMessage>
    {
    }
    
    public class RequestContinueSpawningMessage
    {
        public static readonly RequestContinueSpawningMessage instance = new RequestContinueSpawningMessage();
    }
}
