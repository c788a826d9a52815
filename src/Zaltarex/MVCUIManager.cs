/*
 * Singleton that loads root UI prefabs from the Resources "Menus/" folder under a canvas, keeps
 * them by name, and drives their visibility from global messages. OnMessage first forwards each
 * message to every live, active root UI, then handles load, show and hide requests and the
 * game-loaded signal. Showing loads the UI synchronously if needed, activates it, gives its model
 * the parameters and sends a refresh. Hiding waits for Update. Async loads run as a coroutine that
 * marks the name as in flight and announces completion with a UILoadedAsyncMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;

namespace Zaltarex {
    public class MVCUIManager : MonoSingleton<MVCUIManager>, IMessageHandler {
    	private const string UI_RESOURCES_FOLDER = "Menus/";

    	[SerializeField] Canvas canvas;

    	private Transform canvasTransform;

    	public Dictionary<string, RootUIController> rootUiByName = new Dictionary<string, RootUIController>();

    	/// <summary>
    	/// Names with an async load in flight; LoadUI and OnLoadUIAsyncRequest refuse to start
    	/// another load for these.
    	/// </summary>
    	private HashSet<string> uiBeingLoaded = new HashSet<string>();
    	/// <summary>
    	/// Names queued for hiding; Update deactivates them, and a show request that arrives before
    	/// then removes the name, so the show wins.
    	/// </summary>
    	private HashSet<string> uiToHide = new HashSet<string>();
    	
    	protected override void Init() {
    		base.Init();

			canvasTransform = canvas.transform;
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(this);

			// If the game finished loading before this manager initialised, the game-loaded
			// message is replayed so the current menu is still shown.
			if (GameController.Instance.IsGameLoaded) OnMessage(GameLoadedMessage.instance);
    	}


    	public void OnMessage<T>(T message) where T : class {
            // Copies the values first, so the loop is not broken if handling a message adds or
            // replaces entries in rootUiByName.
            var rootUIs = new List<RootUIController>(rootUiByName.Values);
            foreach (var rootUI in rootUIs)
            {
                // Root UIs that fail IsAlive or are inactive in the hierarchy are skipped, so
                // hidden menus receive nothing.
                if (rootUI.IsAlive() && rootUI.gameObject.activeInHierarchy)
                    rootUI.OnMessage(message);
            }

            var type = message.GetType();
            // Matching is on the exact runtime type. The cast through object lets the generic T be
            // cast to a concrete message class.
            if (type == typeof(RequestLoadUIAsyncMessage))
            {
                var uiMessage = (RequestLoadUIAsyncMessage) (object) message;
                OnLoadUIAsyncRequest(uiMessage.UIName);
            }
            else if (type == typeof(RequestShowUIMessage))
            {
                var uiMessage = (RequestShowUIMessage) (object) message;
                OnShowUIRequest(uiMessage.UIName, uiMessage.Parameters);
            }
            else if (type == typeof(RequestHideUIMessage))
            {
                var uiMessage = (RequestHideUIMessage) (object) message;
                OnHideUIRequest(uiMessage.UIName);
            }
            else if (type == typeof(GameLoadedMessage)) {
                UIManager.instance.ShowCurrentMenu();
            }
    	}

        protected void Update() {
            // Deactivation happens here and not in OnHideUIRequest, so a hide followed by a show
            // of the same name before the next Update cancel out; names whose UI is missing or no
            // longer alive are just dropped.
            if (uiToHide.Count > 0) {
                foreach (var uiName in uiToHide)
                {
                    var rootUi = GetRootUI(uiName);
                    if (rootUi != null)
                        rootUi.gameObject.SetActive(false);
                }
                uiToHide.Clear();
           }
        }


        // Listeners
        private void OnShowUIRequest(string uiName, UIParameters parameters = null) {
            // LoadUI returns false only while an async load of this name is in flight, and in that
            // case the show request is dropped.
            if (!LoadUI(uiName))
                return;

            if (uiToHide.Contains(uiName))
                uiToHide.Remove(uiName);

            var rootUi = rootUiByName[uiName];
            rootUi.gameObject.SetActive(true);

            RootUIModel model = rootUi.Model;
            if (model != null)
            {
                model.InitWithParameters(parameters);
            }
            // The refresh goes out after the model has its parameters, so the views draw from the
            // new state.
            rootUi.OnMessage(UIRefreshMessage.instance);
        }

        private void OnHideUIRequest(string uiName) {
            uiToHide.Add(uiName);
        }

        private void OnLoadUIAsyncRequest(string uiName) {
            if (uiBeingLoaded.Contains(uiName))
                return;

            var rootUi = GetRootUI(uiName);
            if (rootUi != null)
                return;

            this.StartCoroutine(WaitForLoad(uiName));
        }

        // Core load function
        private bool LoadUI(string uiName) {
            RootUIController rootUi = GetRootUI(uiName);
            if (rootUi != null)
                return true;

            if (uiBeingLoaded.Contains(uiName))
                return false;

        	// Synchronous path: the prefab is instantiated at once, and the one-time
        	// initialisation message is sent before the caller activates it.
        	rootUi = LoadUIItem(uiName, canvasTransform);
        	rootUiByName[uiName] = rootUi;
            rootUi.OnMessage(UIOneTimeInitializationMessage.instance);
            return true;
        }

        private IEnumerator WaitForLoad(string uiName) {
            uiBeingLoaded.Add(uiName);

            // The path is the folder plus the UI name, for example "Menus/Shop" for the name
            // "Shop".
            var request = Resources.LoadAsync<GameObject>(UI_RESOURCES_FOLDER + uiName);
            yield return request;

            var asset = request.asset as GameObject;
            var obj = asset.transform.InstantiatePrefab(canvasTransform).gameObject;
            obj.name = uiName;

            RootUIController rootUi = obj.GetComponent<RootUIController>();
            rootUiByName[uiName] = rootUi;
            rootUi.OnMessage(UIOneTimeInitializationMessage.instance);

            // Async-loaded UIs start inactive; a later show request activates them.
            obj.SetActive(false);
            uiBeingLoaded.Remove(uiName);
            GlobalMessagesHub.Instance.Dispatch(new UILoadedAsyncMessage(uiName));
        }

        /// <summary>
        /// Returns the stored root UI only if it still passes IsAlive. A stale entry gives null,
        /// which makes LoadUI load the UI again and overwrite the entry.
        /// </summary>
        private RootUIController GetRootUI(string uiName) {
            if (rootUiByName.ContainsKey(uiName)) {
                var rootUi = rootUiByName[uiName];
                if (rootUi.IsAlive())
                {
                    return rootUiByName[uiName];
                }
            }
            return null;
        }

        // Static Utilities
        private static RootUIController LoadUIItem(string uiName, Transform parentTransform) {
            // Named the same way as on the async path: the instance takes the UI name, and its
            // RootUIController is returned.
            var obj = ComponentUtils.InstantiatePrefabFromPath(UI_RESOURCES_FOLDER + uiName, parentTransform);
            obj.name = uiName;
            return obj.GetComponent<RootUIController>();
        }

    }
}
