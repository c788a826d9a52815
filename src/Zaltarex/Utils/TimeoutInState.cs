namespace Zaltarex.Utils
{
    /// <summary>
    /// A timeout kept in GameState under its key, so it runs on across sessions. End times are
    /// Unix seconds of RealUtcTime; an unset timeout has end time 0.
    /// </summary>
    public class TimeoutInState : ITimeout
    {
        private readonly string key;

        public TimeoutInState(string key)
        {
            this.key = key;
        }

        public double EndTime
        {
            get
            {
                double endTime;
                return GameState.Instance.Timeouts.TryGetValue(key, out endTime) ? endTime : 0;
            }
        }

        public bool IsTicking()
        {
            return IsSet() && EndTime > RealUtcTime.RealTime;
        }

        public bool IsSet()
        {
            return GameState.Instance.Timeouts.ContainsKey(key);
        }

        public void SetTimeout(double endTime)
        {
            GameState.Instance.Timeouts[key] = endTime;
        }

        public void SetSecondsToTimeout(double secondsToTimeout)
        {
            SetTimeout(RealUtcTime.RealTime + secondsToTimeout);
        }

        public void ClearTimeout()
        {
            GameState.Instance.Timeouts.Remove(key);
        }
    }
}
