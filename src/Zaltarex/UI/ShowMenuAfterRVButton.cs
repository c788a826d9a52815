/*
 * After the rewarded video finishes, optionally skips the next interstitial. It then performs the
 * configured menu action on the chosen menu, passing the inspector parameters.
 */
using Zaltarex.Advertising.UI;
using UnityEngine;
using System.Collections.Generic;

namespace Zaltarex.UI {
    public class ShowMenuAfterRVButton : RVCallbackButtonBase
    {
        public UIManager.MenuAction action;
        [Utils.EnumBasedString (typeof (Menu))]
        public string menu;
        public bool alwaysReloadParameters;
        public bool skipInterstitial;
        // to get these in the inspector as a HashTable
        [SerializeField]
        private List<MenuButton.KeyValuePair> parameters = new List<MenuButton.KeyValuePair>();
        public Dictionary<string, string> parametersMap = new Dictionary<string, string>();

        protected override void Awake()
        {
            base.Awake();

            // Copies the serialized key/value list into the dictionary; a repeated key keeps its
            // last value instead of throwing.
            foreach (var pair in parameters)
            {
                parametersMap[pair.key] = pair.value;
            }
        }

        protected override void OnVideoFinished ()
        {
            if (skipInterstitial)
                InterstitialPopups.SkipInterstitialPopup();

            UIManager.instance.DoMenuAction(action, menu, parametersMap, alwaysReloadParameters);
            SendEvent(null);
        }

    }

}
