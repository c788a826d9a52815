/*
 * Defines the message carrying the coin amount for the rewarded-video coins effect.
 * CoinsItemsCategoryController sends it before crediting those coins, and RVCoinsEffectModel
 * stores the amount for display. The generator builds one from a serialized amount.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(
       menuName = "Hopeless/Messages/Request Play RV Coins Effect",
       fileName = "RequestPlayRVCoinsEffectMessage")]
    public class RequestPlayRVCoinsEffectMessageGenerator : MessageGeneratorBase<RequestPlayRVCoinsEffectMessage>
    {
        [SerializeField]
        int coins;

        public override object New()
        {
            return new RequestPlayRVCoinsEffectMessage(coins);
        }
    };

    public class RequestPlayRVCoinsEffectMessage
    {
        public int coins;

        public RequestPlayRVCoinsEffectMessage(int coins)
        {
            this.coins = coins;
        }
    }
}
