/*
 * UI view that keeps the coin amount from the most recent RequestPlayCoinsGiftEffectMessage it
 * draws and returns that amount as text for every index. Any other message leaves the amount
 * unchanged, and it starts at 0.
 */
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.UI;

namespace Product.UI
{
    public class CoinsGiftEffectModel : UIView, ITextModel
    {
        int coins;

        public override void Draw(object message)
        {
            base.Draw(message);

            if (message != null && message.GetType() == typeof(RequestPlayCoinsGiftEffectMessage))
            {
                var giftEffectMessage = message as RequestPlayCoinsGiftEffectMessage;
                coins = giftEffectMessage.coins;
            }
        }

        public string GetText(int index = 0)
        {
            return coins.ToString();
        }
    }
}
