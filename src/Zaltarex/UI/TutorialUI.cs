using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI {

	/// <summary>Marks the area a tutorial hint points at, e.g. for the click-only-here mask to leave open.</summary>
	public class TutorialUI : ZaltarexUIBehaviour {

		[EnumBasedString(typeof(Tutorial))]
		[SerializeField] private string tutorialId;

		public string TutorialId {
			get { return tutorialId; }
		}

		/// <summary>The area in canvas units, from its lower left corner.</summary>
		public Rect GetRect () {
			var position = rectTransform.GetCombinedAnchoredPosition(int.MaxValue);
			var rect = rectTransform.rect;
			return new Rect(position.x + rect.x, position.y + rect.y, rect.width, rect.height);
		}
	}
}
