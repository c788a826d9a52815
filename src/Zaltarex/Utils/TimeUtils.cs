using System;

namespace Zaltarex.Utils
{
	public static class TimeUtils
	{
		/// <summary>The Unix epoch, in UTC.</summary>
		public static readonly DateTime ORIGIN = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>Seconds since the epoch by the device's clock.</summary>
		public static double NowUnixTimestamp()
		{
			return (DateTime.UtcNow - ORIGIN).TotalSeconds;
		}
	}
}
