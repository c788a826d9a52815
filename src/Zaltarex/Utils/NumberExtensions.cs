using System.Globalization;

namespace Zaltarex.Utils
{
    public static class NumberExtensions
    {
        /// <summary>Thousands separated by commas, e.g. 12500 gives "12,500".</summary>
        public static string ToCommaDelimitedString(this int value)
        {
            return value.ToString("N0", CultureInfo.InvariantCulture);
        }
    }
}
