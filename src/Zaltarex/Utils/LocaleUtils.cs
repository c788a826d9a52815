using System.Globalization;

namespace Zaltarex.Utils
{
    public static class LocaleUtils
    {
        /// <summary>
        /// The device's two-letter country code (e.g. "US"), the key of a country's overrides in the
        /// remote config; empty when the device has no region.
        /// </summary>
        public static string CountryCode
        {
            get
            {
                var region = RegionInfo.CurrentRegion;
                return region.TwoLetterISORegionName.Length == 2 ? region.TwoLetterISORegionName : string.Empty;
            }
        }
    }
}
