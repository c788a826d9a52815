/*
 * Declares a generator asset for the data-less shot-blob message, which MainBlobController treats
 * as the main blob's death.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Main Blob Shot Blob", fileName = "MainBlobShotBlobMessage")]
    public class MainBlobShotBlobMessageGenerator : MessageGeneratorNoParameters<MainBlobShotBlobMessage>
    {
    }
    
    public class MainBlobShotBlobMessage
    {
        public static readonly MainBlobShotBlobMessage instance = new MainBlobShotBlobMessage();
    }
}
