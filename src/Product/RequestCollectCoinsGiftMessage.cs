/*
 * Defines the parameterless request that CoinsGiftController handles by collecting the gift when
 * it is available, plus its asset generator and a shared instance.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(
       menuName = "Hopeless/Messages/Request Collect Coins Gift",
       fileName = "RequestCollectCoinsGiftMessage")]
    public class RequestCollectCoinsGiftMessageGenerator : MessageGeneratorNoParameters<RequestCollectCoinsGiftMessage> { };

    public class RequestCollectCoinsGiftMessage
    {
        public static readonly RequestCollectCoinsGiftMessage instance = new RequestCollectCoinsGiftMessage();
    }
}
