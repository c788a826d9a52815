/*
 * UI view that keeps the coin amount from the most recent RequestPlayRVCoinsEffectMessage it draws
 * and returns that amount as text for every index. Other messages leave the amount unchanged, and
 * it starts at 0.
 */
using Zaltarex.UI;
using Zaltarex.Messages;
using Zaltarex.Advertising;

namespace Product.UI
{
    public class RVCoinsEffectModel : UIView, ITextModel
    {
        int coins;

        public override void Draw(object message)
        {
            base.Draw(message);

            if (message != null && message.GetType() == typeof(RequestPlayRVCoinsEffectMessage))
            {
                var rvCoinsEffectMessage = message as RequestPlayRVCoinsEffectMessage;
                coins = rvCoinsEffectMessage.coins;
            }
        }

        public string GetText(int index = 0)
        {
            return coins.ToString();
        }
    }
}
