/*
 * Defines the parameterless message sent after a coins gift is collected, plus its asset
 * generator; the controller dispatches the shared static instance instead of allocating a new one.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(
       menuName = "Hopeless/Messages/Coins Gift State Changed",
       fileName = "CoinsGiftStateChangedMessage")]
    public class CoinsGiftStateChangedMessageGenerator : MessageGeneratorNoParameters<CoinsGiftStateChangedMessage> { };

    public class CoinsGiftStateChangedMessage
    {
        public static readonly CoinsGiftStateChangedMessage instance = new CoinsGiftStateChangedMessage();
    }
}
