/*
 * Declares a Create-menu generator asset for the data-less request-start-game message, plus a
 * single shared static instance.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/RequestStartGame", fileName = "RequestStartGameMessage")]
    public class RequestStartGameMessageGenerator : MessageGeneratorNoParameters<RequestStartGameMessage>
    {
    }
    
    public class RequestStartGameMessage
    {
        public static readonly RequestStartGameMessage instance = new RequestStartGameMessage();
    }
}
