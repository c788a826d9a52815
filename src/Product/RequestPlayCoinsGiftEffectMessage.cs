/*
 * Defines the message carrying the coin amount for the gift effect. CoinsGiftController sends it
 * with the random amount before the coins are credited, and CoinsGiftEffectModel stores that
 * amount for display. The generator builds one from a serialized amount.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(
       menuName = "Hopeless/Messages/Request Play Coins Gift Effect",
       fileName = "RequestPlayCoinsGiftEffectMessage")]
    public class RequestPlayCoinsGiftEffectMessageGenerator : MessageGeneratorBase<RequestPlayCoinsGiftEffectMessage>
    {
        [SerializeField]
        int coins;

        public override object New()
        {
            return new RequestPlayCoinsGiftEffectMessage(coins);
        }
    };

    public class RequestPlayCoinsGiftEffectMessage
    {
        public int coins;

        public RequestPlayCoinsGiftEffectMessage(int coins)
        {
            this.coins = coins;
        }
    }
}
