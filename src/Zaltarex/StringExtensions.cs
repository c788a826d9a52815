namespace Zaltarex {

	public static class StringExtensions {

		/// <summary>The string cut to at most maxLength characters.</summary>
		public static string Clamp (this string text, int maxLength) {
			return text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}
	}
}
