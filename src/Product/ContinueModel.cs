/*
 * Holds the tunable continue settings, the per-run ContinueUsed flag and the continue timer's
 * start time, and reports whether the no-ads free continue purchase is owned.
 */
using Zaltarex;
using Zaltarex.InAppPurchase;
using Zaltarex.UI;
using UnityEngine;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Setup/Continue Model")]
    public class ContinueModel : ScriptableObject, ITimestampModel, ITimeInSecondsModel, IModel
    {
        public int MinStageToShowContinue
        {
            get
            {
                return minStageToShowContinue;
            }
        }

        [SerializeField]
        private IAPModel freeContinueNoAdsIAPModel;
        [SerializeField]
        private int minStageToShowContinue = 3;
        [SerializeField]
        private int timerDurationInSeconds;

        /// <summary>
        /// Set by the controller when a continue is taken and cleared on game start, which limits
        /// each run to one continue.
        /// </summary>
        public bool ContinueUsed { get; set; }

        private double startTime;

        public void SetContinueTimerStartTime(double startTime)
        {
            this.startTime = startTime;
        }

        public void RegisterIAPs()
        {
            IAP.RegisterIAP(freeContinueNoAdsIAPModel);
        }

        public int GetTimeInSeconds(int index = 0)
        {
            return timerDurationInSeconds;
        }

        /// <summary>
        /// Expiry time on the same clock as the stored start; a start of 120.5 with a 10-second
        /// timer gives 130.5. The index is ignored.
        /// </summary>
        public double GetTimestamp(int index = 0)
        {
            return timerDurationInSeconds + startTime;
        }

        public bool IsFreeContinueOwned()
        {
            // With the store connected, ownership is read live and cached in GameState; otherwise
            // the last cached value is returned.
            if (IAP.IsConnectionInitialized)
            {
                bool ownedState = freeContinueNoAdsIAPModel.IsOwned();
                GameState.Instance.IsFreeContinueOwned = ownedState;
                return ownedState;
            }
            else
            {
                return GameState.Instance.IsFreeContinueOwned;
            }
        }
    }
}
