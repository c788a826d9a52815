/*
 * Declares a Create-menu generator asset for the data-less eaten-by-monster message, which
 * MainBlobController answers with death effects and vibration.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Main Blob Eaten By Monster", fileName = "MainBlobEatenByMonsterMessage")]
    public class MainBlobEatenByMonsterMessageGenerator : MessageGeneratorNoParameters<MainBlobEatenByMonsterMessage>
    {
    }
    
    public class MainBlobEatenByMonsterMessage
    {
        public static readonly MainBlobEatenByMonsterMessage instance = new MainBlobEatenByMonsterMessage();
    }
}
