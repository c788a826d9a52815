/*
 * Declares a Create-menu generator asset for the data-less player-lost message and one shared
 * instance of it.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Player Lost", fileName = "PlayerLostMessage")]
    public class PlayerLostMessageGenerator : MessageGeneratorNoParameters<PlayerLostMessage>
    {
    }
    
    public class PlayerLostMessage
    {
        public static readonly PlayerLostMessage instance = new PlayerLostMessage();
    }
}
