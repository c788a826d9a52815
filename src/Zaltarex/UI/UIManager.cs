using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;

namespace Zaltarex.UI {

	/// <summary>
	/// Shows the game's screens by <see cref="Menu"/> name: one full-screen menu at a time, with a stack of
	/// popups over it. Menus and popups are the root UIs that <see cref="MVCUIManager"/> loads from
	/// Resources "Menus/"; once shown they get their parameters (<see cref="IUIScript"/>) and their drawables
	/// are drawn (<see cref="ZaltarexMenu.DrawUI"/>). Leaving a screen sends <see cref="RootUIHiddenMessage"/>.
	/// </summary>
	public class UIManager : MonoBehaviour {

		public enum MenuAction {
			ToggleMenu,
			ShowPopup,
			HideLastPopupAndShowPopup
		}

		private const string SHARED_PREFABS_FOLDER = "Gui";

		public static UIManager instance { get; private set; }

		/// <summary>Back button pressed; a handler that acts on it sets the flag so the top popup stays.</summary>
		public static event Action<MutableBool> OnBackButton;
		/// <summary>A popup was taken off the stack.</summary>
		public static event Action<string> OnPopupHidden;
		/// <summary>A popup was taken off the stack and whatever follows it (the menu after an interstitial) is shown.</summary>
		public static event Action<string> OnAfterPopupHidden;
		/// <summary>A menu or popup is on screen.</summary>
		public static event Action<string> OnMoveInOverEvent;
		/// <summary>A menu or popup has left the screen.</summary>
		public static event Action<string> OnMoveOutOverEvent;

		public static float canvasWidth { get; private set; }
		public static float canvasHeight { get; private set; }

		private static readonly Queue<KeyValuePair<string, Dictionary<string, string>>> pushPopups = new Queue<KeyValuePair<string, Dictionary<string, string>>>();

		public Canvas canvas;
		[Tooltip("Shown behind popups unless a popup asks to hide it")]
		[SerializeField] private GameObject popupOverlay;
		[Tooltip("Shown while input is disabled with an indicator")]
		[SerializeField] private GameObject loadingIndicator;

		[EnumBasedString(typeof(Menu))]
		public string currentMenu = Menu.MainMenu.ToString();
		public List<string> popups = new List<string>();

		/// <summary>Set by the interstitial popups: shown over <see cref="Menu.InterstitialPopupMenu"/> on the next menu change.</summary>
		[EnumBasedString(typeof(Menu))]
		public string interstitialPopup;
		public Dictionary<string, string> interstitialPopupParameters;
		/// <summary>The menu the interstitial popup is standing in front of, shown when it closes.</summary>
		[EnumBasedString(typeof(Menu))]
		public string menuAfterInterstitial;

		private readonly Dictionary<string, GameObject> loadedPrefabs = new Dictionary<string, GameObject>();

		public bool InputDisabled { get; private set; }

		public bool isShowingPopup {
			get { return popups.Count > 0; }
		}

		public static bool IsNoneMenu (string menu) {
			return string.IsNullOrEmpty(menu) || menu == Menu.None.ToString();
		}

		/// <summary>A popup asked for from outside the game (a push notification); it is shown over the next menu shown.</summary>
		public static void EnqueuePushPopup (string popup, Dictionary<string, string> parameters) {
			pushPopups.Enqueue(new KeyValuePair<string, Dictionary<string, string>>(popup, parameters));
		}

		protected void Awake () {
			instance = this;
			CalculateCanvasSize();
		}

		protected void Update () {
			if (Input.GetKeyDown(KeyCode.Escape) && !InputDisabled) {
				var handled = new MutableBool(false);
				if (OnBackButton != null) {
					OnBackButton(handled);
				}
				if (!handled) {
					HideLastPopup();
				}
			}
		}

		public void CalculateCanvasSize () {
			var rect = canvas.GetComponent<RectTransform>().rect;
			canvasWidth = rect.width;
			canvasHeight = rect.height;
		}

		public void ShowCurrentMenu () {
			ShowUI(currentMenu, null);
		}

		/// <summary>
		/// Closes the popups and replaces the current menu. With an interstitial popup set, the menu waits
		/// behind it: <see cref="Menu.InterstitialPopupMenu"/> and the popup show first.
		/// </summary>
		public void ToggleMenu (string menu, Dictionary<string, string> parameters = null) {
			if (!IsNoneMenu(interstitialPopup)) {
				var popup = interstitialPopup;
				var popupParameters = interstitialPopupParameters;
				interstitialPopup = null;
				interstitialPopupParameters = null;
				menuAfterInterstitial = null;
				ChangeMenu(Menu.InterstitialPopupMenu.ToString(), null);
				menuAfterInterstitial = menu;
				ShowPopup(popup, popupParameters, false);
				return;
			}
			ChangeMenu(menu, parameters);
		}

		public void HideMenu (string menu, bool animate = true) {
			HideUI(menu);
		}

		/// <summary>Pushes a popup over the current menu, closing the top popup first if asked to.</summary>
		public void ShowPopup (string popup, Dictionary<string, string> parameters = null, bool hideCurrentPopup = true, bool hideOverlay = false) {
			if (hideCurrentPopup && popups.Count > 0) {
				HidePopup(popups[popups.Count - 1], false);
			}
			popups.Remove(popup);
			popups.Add(popup);
			if (popupOverlay != null) {
				popupOverlay.SetActive(!hideOverlay);
			}
			ShowUI(popup, parameters);
			GlobalMessagesHub.Instance.Dispatch(new PopupShownMessage(popup));
		}

		public bool IsPopupShown (string popup) {
			return popups.Contains(popup);
		}

		public void HidePopup (string popup, bool animate = true) {
			if (!popups.Remove(popup)) {
				GlobalMessagesHub.Instance.Dispatch(new RequestHideUIMessage(popup));
				return;
			}
			HideUI(popup);
			if (popups.Count == 0 && popupOverlay != null) {
				popupOverlay.SetActive(false);
			}
			if (OnPopupHidden != null) {
				OnPopupHidden(popup);
			}
			if (popups.Count == 0 && currentMenu == Menu.InterstitialPopupMenu.ToString() && !IsNoneMenu(menuAfterInterstitial)) {
				var menu = menuAfterInterstitial;
				menuAfterInterstitial = null;
				ToggleMenu(menu);
			}
			if (OnAfterPopupHidden != null) {
				OnAfterPopupHidden(popup);
			}
		}

		/// <summary>Closes the top popup; false when there is none.</summary>
		public bool HideLastPopup () {
			if (popups.Count == 0) {
				return false;
			}
			HidePopup(popups[popups.Count - 1]);
			return true;
		}

		public void DoMenuAction (MenuAction action, string menu, Dictionary<string, string> parameters = null, bool alwaysReloadParameters = false) {
			switch (action) {
				case MenuAction.ToggleMenu:
					if (menu == currentMenu && !alwaysReloadParameters) {
						return;
					}
					ToggleMenu(menu, parameters);
					break;
				case MenuAction.ShowPopup:
					if (IsPopupShown(menu) && !alwaysReloadParameters) {
						return;
					}
					ShowPopup(menu, parameters, false);
					break;
				case MenuAction.HideLastPopupAndShowPopup:
					ShowPopup(menu, parameters, true);
					break;
			}
		}

		/// <summary>Shows the information popup with a message; the answer goes to the callback once, and to
		/// <see cref="InformationPopup.OnDialogResponse"/>.</summary>
		public void ShowInfo (string message, bool hideCurrentPopup = true, bool hideOverlay = false,
			Action<InformationPopup.DialogResponse> callback = null, string yesText = null, string noText = null, string messageId = null) {
			var parameters = new Dictionary<string, string> { { "text", message } };
			if (messageId != null) parameters["textId"] = messageId;
			if (yesText != null) parameters["yes"] = yesText;
			if (noText != null) parameters["no"] = noText;
			if (callback != null) {
				Action<InformationPopup.DialogResponse> once = null;
				once = response => {
					InformationPopup.OnDialogResponse -= once;
					callback(response);
				};
				InformationPopup.OnDialogResponse += once;
			}
			ShowPopup(Menu.InformationPopup.ToString(), parameters, hideCurrentPopup, hideOverlay);
		}

		/// <summary>As <see cref="ShowInfo"/>, with the id of the message's text, for the popup's texts to look up.</summary>
		public void ShowInfoLocalized (string message, string messageId, bool hideCurrentPopup = true, bool hideOverlay = false,
			Action<InformationPopup.DialogResponse> callback = null, string yesText = null, string noText = null) {
			ShowInfo(message, hideCurrentPopup, hideOverlay, callback, yesText, noText, messageId);
		}

		/// <summary>Turns touches off (e.g. while an ad opens), optionally showing the loading indicator.</summary>
		public void DisableInput (bool showIndicator) {
			InputDisabled = true;
			if (showIndicator && loadingIndicator != null) {
				loadingIndicator.SetActive(true);
			}
		}

		public void EnableInput (bool hideIndicator) {
			InputDisabled = false;
			if (hideIndicator && loadingIndicator != null) {
				loadingIndicator.SetActive(false);
			}
		}

		/// <summary>The menu's root, or null when it is not loaded and load is false.</summary>
		public ZaltarexMenu GetMenu (string menu, bool load = true) {
			var root = GetRootUI(menu, load);
			return root != null ? root.GetComponent<ZaltarexMenu>() : null;
		}

		/// <summary>The copy of the prefab at Resources folder/name under the canvas; made on first use when create is set.</summary>
		public GameObject GetPrefab (string folder, string prefabName, bool create) {
			return GetPrefabUnderParent(folder, prefabName, canvas.transform, create);
		}

		public static GameObject GetPrefabUnderParent (string folder, string prefabName, Transform parent, bool create) {
			var path = folder + "/" + prefabName;
			GameObject prefab;
			if (instance.loadedPrefabs.TryGetValue(path, out prefab) && prefab != null) {
				return prefab;
			}
			if (!create) {
				return null;
			}
			prefab = ComponentUtils.InstantiatePrefabFromPath(path, parent);
			prefab.name = prefabName;
			instance.loadedPrefabs[path] = prefab;
			return prefab;
		}

		public void UnloadPrefab (GameObject prefab, bool animate, bool notify) {
			foreach (var pair in new List<KeyValuePair<string, GameObject>>(loadedPrefabs)) {
				if (pair.Value == prefab) {
					loadedPrefabs.Remove(pair.Key);
				}
			}
			Destroy(prefab);
		}

		private void ChangeMenu (string menu, Dictionary<string, string> parameters) {
			var previousMenu = currentMenu;
			currentMenu = menu;
			while (popups.Count > 0) {
				HidePopup(popups[popups.Count - 1], false);
			}
			if (previousMenu != menu && !IsNoneMenu(previousMenu)) {
				HideUI(previousMenu);
			}
			ShowUI(menu, parameters);
			while (pushPopups.Count > 0) {
				var push = pushPopups.Dequeue();
				ShowPopup(push.Key, push.Value, false);
			}
		}

		private void ShowUI (string uiName, Dictionary<string, string> parameters) {
			GlobalMessagesHub.Instance.Dispatch(new RequestShowUIMessage(uiName, ToUIParameters(parameters)));
			var root = GetRootUI(uiName, false);
			if (root == null) {
				return;
			}
			var menu = root.GetComponent<ZaltarexMenu>();
			if (menu != null) {
				ShowSharedPrefabs(menu.sharedPrefabsBehind, root.transform, 0);
				ShowSharedPrefabs(menu.sharedPrefabsAbove, root.transform, 1);
			}
			foreach (var script in root.GetComponentsInChildren<IUIScript>(true)) {
				script.Init(parameters);
			}
			ZaltarexMenu.DrawUI(root.gameObject, true);
			if (OnMoveInOverEvent != null) {
				OnMoveInOverEvent(uiName);
			}
		}

		/// <summary>The hidden message goes out while the root is still active, so its controllers hear it;
		/// the MVC UI manager deactivates it on the next frame.</summary>
		private void HideUI (string uiName) {
			var menu = GetMenu(uiName, false);
			if (menu != null) {
				foreach (var shared in menu.sharedPrefabsBehind) HideSharedPrefab(shared.name);
				foreach (var shared in menu.sharedPrefabsAbove) HideSharedPrefab(shared.name);
			}
			GlobalMessagesHub.Instance.Dispatch(new RootUIHiddenMessage(uiName));
			GlobalMessagesHub.Instance.Dispatch(new RequestHideUIMessage(uiName));
			if (OnMoveOutOverEvent != null) {
				OnMoveOutOverEvent(uiName);
			}
		}

		/// <summary>Shared prefabs go right behind (offset 0) or right above (offset 1) the menu's root.</summary>
		private void ShowSharedPrefabs (ZaltarexMenu.CommonPrefab[] sharedPrefabs, Transform root, int offset) {
			foreach (var shared in sharedPrefabs) {
				var obj = GetPrefab(SHARED_PREFABS_FOLDER, shared.name, true);
				obj.SetActive(true);
				obj.transform.SetSiblingIndex(root.GetSiblingIndex() + offset);
				foreach (var script in obj.GetComponentsInChildren<IUIScript>(true)) {
					script.Init(shared.ParametersMap);
				}
				ZaltarexMenu.DrawUI(obj, true);
			}
		}

		private void HideSharedPrefab (string prefabName) {
			var obj = GetPrefab(SHARED_PREFABS_FOLDER, prefabName, false);
			if (obj != null) {
				obj.SetActive(false);
			}
		}

		private RootUIController GetRootUI (string uiName, bool load) {
			RootUIController root;
			var manager = MVCUIManager.Instance;
			if (!manager.rootUiByName.TryGetValue(uiName, out root) || root == null) {
				if (!load) {
					return null;
				}
				GlobalMessagesHub.Instance.Dispatch(new RequestShowUIMessage(uiName));
				GlobalMessagesHub.Instance.Dispatch(new RequestHideUIMessage(uiName));
				manager.rootUiByName.TryGetValue(uiName, out root);
			}
			return root;
		}

		private static UIParameters ToUIParameters (Dictionary<string, string> parameters) {
			if (parameters == null) {
				return null;
			}
			var uiParameters = new UIParameters();
			foreach (var pair in parameters) {
				uiParameters[pair.Key] = pair.Value;
			}
			return uiParameters;
		}
	}
}
