/*
 * Declares a Create-menu generator asset for the data-less game-started message, plus one shared
 * static instance of that message.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/GameStarted", fileName = "GameStartedMessage")]
    public class GameStartedMessageGenerator : MessageGeneratorNoParameters<GameStartedMessage>
    {
    }
    
    public class GameStartedMessage
    {
        public static readonly GameStartedMessage instance = new GameStartedMessage();
    }
}
