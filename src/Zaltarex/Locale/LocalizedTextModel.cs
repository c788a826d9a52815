using UnityEngine;
using Zaltarex.UI;

namespace Zaltarex.Locale
{
	/// <summary>A text shown to the player, kept as an asset so views and models can share it.</summary>
	[CreateAssetMenu(menuName = "Locale/Localized Text", fileName = "LocalizedText")]
	public class LocalizedTextModel : ScriptableObject, ITextModel
	{
		[SerializeField] private string text;

		public string GetText(int index = 0)
		{
			return text;
		}
	}
}
