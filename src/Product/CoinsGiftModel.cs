/*
 * Holds the coins gift settings: a coin range, an interval that defaults to 8 hours, and a delay
 * before coins are credited. It also holds the runtime Timeout that the controller assigns. The
 * gift counts as available whenever that timeout is not ticking.
 */
using UnityEngine;
using Zaltarex.UI;
using Zaltarex.Utils;
using Zaltarex;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Setup/Coins Gift Model")]
    public class CoinsGiftModel : ScriptableObject, IModel, ITimeInSecondsModel
    {
        [SerializeField]
        MathsUtils.IntRange giftCoinsRange;
        public MathsUtils.IntRange GiftCoinsRange { get { return giftCoinsRange; } }

        [SerializeField]
        int giftSecondsInterval = 8 * MathsUtils.SECONDS_IN_HOUR;
        public int GiftSecondsInterval { get { return giftSecondsInterval; } }

        [SerializeField]
        float actualEarnCoinsDelay = 1;
        public float ActualEarnCoinsDelay { get { return actualEarnCoinsDelay; } }

        public bool IsGiftAvailable { get { return !Timeout.IsTicking(); } }

        public TimeoutInState Timeout { get; set; }

        /// <summary>
        /// Returns 0 when available, otherwise the remaining seconds cast to int; with EndTime 1000
        /// and real time 940 this gives 60.
        /// </summary>
        public int GetTimeInSeconds(int index = 0)
        {
            return IsGiftAvailable
                ? 0
                : (int)(Timeout.EndTime - RealUtcTime.RealTime);
        }
    }
}
