/*
 * Opens the configured URL when the button is clicked; the click listener is added in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI {
    [RequireComponent(typeof(Button))]
    public class UrlButton : MonoBehaviour {

        public string url;

        protected void Start()
        {
            Button btn = GetComponent<Button>();
            btn.onClick.AddListener(OpenUrl);
        }

        private void OpenUrl()
        {
            Application.OpenURL(url);
        }
    }
}
