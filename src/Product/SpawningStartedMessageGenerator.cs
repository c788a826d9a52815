/*
 * Declares a Create-menu generator asset for the spawning-started message, a type with no fields
 * and one shared static instance.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Spawning Started", fileName = "SpawningStartedMessage")]
    public class SpawningStartedMessageGenerator : MessageGeneratorNoParameters<SpawningStartedMessage>
    {
    }
    
    public class SpawningStartedMessage
    {
        public static readonly SpawningStartedMessage instance = new SpawningStartedMessage();
    }
}
