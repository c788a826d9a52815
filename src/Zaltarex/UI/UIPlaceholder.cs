/*
 * Stands in for a menu by loading its prefab. Init lays caller parameters over the prefab's
 * default map, runs BeforeInit, then loads the named Gui prefab under this transform and activates
 * it. Every IUIScript inside it, inactive ones included, is then initialized with the merged map.
 * Afterwards a one-time initialization message goes out if this object has a messages hub.
 */
using System.Collections.Generic;
using System.Linq;
using Zaltarex.Messages;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI
{
    /// <summary>
    /// Simple placeholder for UI Menu in non-interactable and non-UI scenes (like Main Menu in the Main Game or Gameplay scene).
    /// All defined properties work the same way as in ZaltarexMenu class.
    /// </summary>
    [RequireComponent(typeof (RectTransform))]
    public class UIPlaceholder : DrawableBase, IUIScript
    {
        public ZaltarexMenu.CommonPrefab prefab;

        public void Init(Dictionary<string, string> parameters)
        {
            if (parameters == null)
            {
                Init();
                return;
            }

            // Works on a copy so the defaults stay unchanged; caller values win on duplicate keys.
            var newParameters = new Dictionary<string, string>(prefab.ParametersMap);
            parameters.ToList().ForEach(x=>newParameters[x.Key] = x.Value);

            InitWithFullParameters(newParameters);
        }

        public void Init()
        {
            var newParameters = prefab.ParametersMap;

            InitWithFullParameters(newParameters);
        }

        public void InitWithFullParameters(Dictionary<string, string> parameters)
        {
            BeforeInit(parameters);
            InitPrefabWithFullParameters(prefab.name, parameters);
        }

        public void Clear()
        {
	        // Destroys only the first child, and DestroyImmediate removes it at once rather than
	        // at the end of the frame.
	        if (transform.childCount > 0)
	        {
		        DestroyImmediate(transform.GetChild(0).gameObject);
	        }
        }

        /// <summary>
        /// Hook for subclasses to read or adjust the full parameter map before the prefab is
        /// loaded.
        /// </summary>
        protected virtual void BeforeInit(Dictionary<string, string> parameters) {}
        
        protected GameObject InitPrefabWithFullParameters(string prefabName, Dictionary<string, string> parameters)
        {
	        // This local prefab hides the field of the same name for the rest of the method.
	        GameObject prefab = UIManager.GetPrefabUnderParent("Gui", prefabName, transform, true);
	        prefab.SetActive(true);

	        foreach (var script in prefab.GetComponentsInChildren<IUIScript>(true))
	        {
		        script.Init(parameters);
	        }

	        IMessagesHub hub = GetComponent<IMessagesHub>();
	        if (hub != null)
	        {
		        hub.Dispatch(UIOneTimeInitializationMessage.instance);
	        }

	        return prefab;
        }
    }
}
