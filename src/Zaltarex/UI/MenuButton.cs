using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI {

	/// <summary>A button that opens a menu or popup, with parameters set in the inspector.</summary>
	public class MenuButton : OrderedClicksDrawableButton {

		[Serializable]
		public class KeyValuePair {
			public string key;
			public string value;
		}

		public UIManager.MenuAction action;
		[EnumBasedString(typeof(Menu))]
		public string menu;
		public bool alwaysReloadParameters;
		[SerializeField]
		private List<KeyValuePair> parameters = new List<KeyValuePair>();

		/// <summary>Runs on each click before the menu action.</summary>
		public event Action beforeCallback;

		public override void OnClick () {
			if (beforeCallback != null) {
				beforeCallback();
			}
			var parametersMap = new Dictionary<string, string>();
			foreach (var pair in parameters) {
				parametersMap[pair.key] = pair.value;
			}
			UIManager.instance.DoMenuAction(action, menu, parametersMap, alwaysReloadParameters);
		}
	}
}
