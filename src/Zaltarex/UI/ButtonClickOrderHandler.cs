using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI {

	/// <summary>Runs the click callbacks of the buttons on its object in their registered order, lowest first
	/// (callbacks with the same order run in the order they were registered).</summary>
	[RequireComponent(typeof(Button))]
	public class ButtonClickOrderHandler : MonoBehaviour {

		private readonly List<KeyValuePair<int, Action>> callbacks = new List<KeyValuePair<int, Action>>();

		protected void Awake () {
			GetComponent<Button>().onClick.AddListener(OnClick);
		}

		public void RegisterClickCallback (Action callback, int order) {
			var index = callbacks.FindIndex(pair => pair.Key > order);
			var entry = new KeyValuePair<int, Action>(order, callback);
			if (index < 0) {
				callbacks.Add(entry);
			} else {
				callbacks.Insert(index, entry);
			}
		}

		private void OnClick () {
			foreach (var pair in callbacks.ToArray()) {
				pair.Value();
			}
		}
	}
}
