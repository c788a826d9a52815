/*
 * Declares a timeout that is set by end time or by seconds, then queried or cleared.
 */
namespace Zaltarex.Utils
{
    public interface ITimeout
    {
        double EndTime
        {
            get;
        }
        bool IsTicking();
        bool IsSet();
        void SetTimeout(double endTime);
        void SetSecondsToTimeout(double secondsToTimeout);
        void ClearTimeout();
    }
}
