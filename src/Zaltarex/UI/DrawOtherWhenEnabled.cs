/*
 * Mirrors this component's enabled state onto another object. Enabling draws it through
 * ZaltarexMenu.DrawUI and disabling deactivates it, or the reverse when drawWhenEnabled is false.
 */
using UnityEngine;

namespace Zaltarex.UI
{
    public class DrawOtherWhenEnabled : MonoBehaviour
    {
        [Tooltip("This must not be a drawable or it should have IgnoreShouldDraw because this component draws the object from code.")]
        public GameObject other;
        public bool drawWhenEnabled = true;
        
        protected void OnEnable()
        {
            DrawOrHide(drawWhenEnabled);
        }

        protected void OnDisable()
        {
            DrawOrHide(!drawWhenEnabled);
        }

        private void DrawOrHide(bool draw)
        {
            if (draw)
            {
                // Draws only other's own hierarchy; the last flag's meaning depends on
                // ZaltarexMenu.DrawUI.
                ZaltarexMenu.DrawUI(other, false, true);
            }
            else
            {
                // Hiding only deactivates the object; no draw pass runs.
                other.SetActive(false);
            }
        }
    }
}
