using UnityEngine;

namespace Zaltarex.Utils
{
	public static class ResourceUtils
	{
		/// <summary>
		/// Text of the text asset at the given Resources path, or null when there is none.
		/// </summary>
		public static string ReadTextFromFile(string resourcePath)
		{
			var asset = Resources.Load<TextAsset>(resourcePath);
			return asset != null ? asset.text : null;
		}
	}
}
