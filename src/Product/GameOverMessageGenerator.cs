/*
 * Declares a Create-menu generator asset for the data-less game-over message, along with a single
 * shared instance of it.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/GameOver", fileName = "GameOverMessage")]
    public class GameOverMessageGenerator : MessageGeneratorNoParameters<GameOverMessage>
    {
    }
    
    public class GameOverMessage
    {
        public static readonly GameOverMessage instance = new GameOverMessage();
    }
}
