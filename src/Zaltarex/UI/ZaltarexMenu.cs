using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltarex.UI {

	/// <summary>
	/// On the root of a menu or popup: names the shared prefabs (e.g. a top bar) shown behind and above it,
	/// and draws the <see cref="IDrawable"/> components of a hierarchy.
	/// </summary>
	public class ZaltarexMenu : MonoBehaviour {

		[Serializable]
		public class CommonPrefab {
			public string name;
			public MenuButton.KeyValuePair[] parameters = new MenuButton.KeyValuePair[0];

			private Dictionary<string, string> parametersMap;
			public Dictionary<string, string> ParametersMap {
				get {
					if (parametersMap == null) {
						parametersMap = new Dictionary<string, string>();
						foreach (var pair in parameters) {
							parametersMap[pair.key] = pair.value;
						}
					}
					return parametersMap;
				}
			}
		}

		public CommonPrefab[] sharedPrefabsBehind = new CommonPrefab[0];
		public CommonPrefab[] sharedPrefabsAbove = new CommonPrefab[0];

		/// <summary>
		/// Draws a hierarchy: an object whose drawables all agree (or that has <see cref="IgnoreShouldDraw"/>,
		/// or is forced) is activated and drawn, then its children; one that is refused is deactivated. Objects
		/// without drawables keep their own active state. Unless ignoreParents is set, nothing is drawn under a
		/// parent that is hidden.
		/// </summary>
		public static void DrawUI (GameObject obj, bool forceDraw = false, bool ignoreParents = false) {
			if (obj == null)
				return;
			var parent = obj.transform.parent;
			if (!ignoreParents && parent != null && !parent.gameObject.activeInHierarchy)
				return;
			Draw(obj.transform, forceDraw);
		}

		public static string GetParentMenu (GameObject obj) {
			for (var t = obj.transform; t != null; t = t.parent) {
				if (t.GetComponent<ZaltarexMenu>() != null || t.GetComponent<RootUIController>() != null)
					return t.name;
			}
			return null;
		}

		private static void Draw (Transform target, bool forceDraw) {
			var drawables = target.GetComponents<IDrawable>();
			if (drawables.Length == 0 && !forceDraw) {
				if (target.gameObject.activeSelf)
					DrawChildren(target);
				return;
			}
			var draw = forceDraw || target.GetComponent<IgnoreShouldDraw>() != null;
			if (!draw) {
				draw = true;
				foreach (var drawable in drawables) {
					if (!drawable.ShouldDraw()) {
						draw = false;
						break;
					}
				}
			}
			if (!draw) {
				target.gameObject.SetActive(false);
				return;
			}
			target.gameObject.SetActive(true);
			var drawChildren = true;
			foreach (var drawable in drawables) {
				if (!drawable.OnDraw())
					drawChildren = false;
			}
			if (!drawChildren)
				return;
			DrawChildren(target);
			foreach (var drawable in drawables) {
				drawable.AfterDrawnChildren();
			}
		}

		private static void DrawChildren (Transform target) {
			foreach (Transform child in target) {
				Draw(child, false);
			}
		}
	}
}
