using System;
using System.Linq;

namespace Zaltarex.Utils
{
	public static class EnumUtils
	{
		/// <summary>The value named by the string (or holding its number); throws if none does.</summary>
		public static T ParseEnum<T>(string value, bool ignoreCase = false)
		{
			return (T)Enum.Parse(typeof(T), value, ignoreCase);
		}

		/// <summary>Every value of the enum, ordered by value.</summary>
		public static T[] EnumValues<T>()
		{
			return Enum.GetValues(typeof(T)).Cast<T>().ToArray();
		}
	}
}
