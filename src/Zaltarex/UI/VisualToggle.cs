namespace Zaltarex.UI
{
    using UnityEngine;
	using UnityEngine.UI;

    /// <summary>
    /// Simple component that swaps the sprite of the UI's Image component
    /// based on the value of the Toggle() method.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class VisualToggle : MonoBehaviour
    {
        /// <summary>
        /// The sprite that will be shown when toggled is <c>true</c>
        /// </summary>
        public Sprite toggledImage;

        private Sprite untoggledImage;
        private Image imageComponent;

        protected void Awake()
        {
            imageComponent = GetComponent<Image>();
            // Whatever sprite the Image holds at Awake becomes the untoggled sprite.
            untoggledImage = imageComponent.sprite;
        }

		public void Toggle(bool toggle)
        {
            // A false value restores the sprite captured in Awake.
            imageComponent.sprite = toggle ? toggledImage : untoggledImage;
        }
    }
}
