namespace Zaltarex
{
	public static class StringExtensions
	{
		/// <summary>Cuts the string to at most maxLength characters, e.g. for analytics fields with a length limit.</summary>
		public static string Clamp(this string text, int maxLength)
		{
			return text.Length <= maxLength ? text : text.Substring(0, maxLength);
		}
	}
}
