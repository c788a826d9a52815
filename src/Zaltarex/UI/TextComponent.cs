/*
 * Reads and writes an object's text through static helpers that try a UGUI Text, then a TextMesh
 * Pro text; the Text property applies them to its own object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI {

	/// <summary>The text on its object, whichever kind of text component draws it.</summary>
	public class TextComponent : MonoBehaviour {

		public string Text {
			get { return Get(gameObject); }
			set { Set(gameObject, value); }
		}

		public static string Get (GameObject target) {
			var text = target.GetComponent<Text>();
			if (text != null)
				return text.text;
			var tmpText = target.GetComponent<TMPro.TMP_Text>();
			return tmpText != null ? tmpText.text : null;
		}

		public static void Set (GameObject target, string value) {
			var text = target.GetComponent<Text>();
			if (text != null)
				text.text = value;
			// Not an else: with both components present, both receive the value.
			var tmpText = target.GetComponent<TMPro.TMP_Text>();
			if (tmpText != null)
				tmpText.text = value;
		}
	}
}
