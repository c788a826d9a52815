/*
 * Declares a Create-menu generator asset for the data-less stage-cleared message and one shared
 * static instance of it.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Stage Cleared", fileName = "StageClearedMessage")]
    public class StageClearedMessageGenerator : MessageGeneratorNoParameters<StageClearedMessage>
    {
    }
    
    public class StageClearedMessage
    {
        public static readonly StageClearedMessage instance = new StageClearedMessage();
    }
}
