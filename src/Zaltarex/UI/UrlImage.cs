namespace Zaltarex.UI
{
	using Zaltarex.Utils;
    using Zaltarex.Collections;
	using UnityEngine;
	using UnityEngine.UI;
    using System.Collections.Generic;

	/// <summary>
	/// Simply displays an image found at a given URL location.
	/// </summary>
	[RequireComponent(typeof(RawImage))]
	public class UrlImage : DrawableBase, IUIScript
	{
		public bool fitAspect = false;
		public string url;

		/// <summary>
		/// If set, will read the URL from the parameters passed to the IUIScript
		/// </summary>
		[Tooltip("If set, will read the URL from the parameters passed to the IUIScript")]
		public string urlParameterName;

		protected RawImage imageComponent;
		protected bool isLoaded;

        /// <summary>
        /// If <c>true</c> the image will be visible only when it's loaded
        /// from the URL. If <c>false</c>, the object will be visible as soon
        /// as a texture is available, whether or not it's yet updated.
        /// </summary>
        public bool showOnlyWhenLoaded = true;

		protected override void Awake()
		{
			base.Awake();

			imageComponent = GetComponent<RawImage>();
			// Loads at once only when a URL is set on the component; otherwise waits for Init or
			// LoadImage(string).
			if (!string.IsNullOrEmpty(url))
			{
				LoadImage();
			}
		}

        public void Init(Dictionary<string, string> parameters)
		{
            if (parameters == null)
            {
                return;
            }
            
			// The URL is replaced only when the parameter name is set and present in the
			// dictionary.
			if (!string.IsNullOrEmpty(urlParameterName) && parameters.ContainsKey(urlParameterName))
			{
                url = parameters.GetString(urlParameterName, url);
				if (!string.IsNullOrEmpty(url))
                {
                    LoadImage();
                }
			}
		}

		protected void LoadImage()
		{
			// Cleared first so that, with showOnlyWhenLoaded, the image hides while the new
			// download runs.
			isLoaded = false;
			// The coroutine belongs to UIManager.instance, so it keeps running if this object is
			// disabled or destroyed.
			UIManager.instance.StartCoroutine(WWWUtils.LoadImageEnumerator(url, GotImage, false, null));
		}

		public void LoadImage(string url)
		{
			this.url = url;
			LoadImage();
			CheckShouldDrawAgain();
		}

		public override bool ShouldDraw()
		{
			return base.ShouldDraw() && (!showOnlyWhenLoaded || isLoaded);
		}

		private void GotImage(string loadedUrl, Texture texture)
		{
			// The callback can arrive after this object is gone.
			if (imageComponent == null || !this.IsAlive())
			{
				return;
			}

			imageComponent.texture = texture;
			isLoaded = true;
			if (fitAspect)
			{
				// Example: an 800x400 texture gives aspect 2.0.
				float aspect = (float)texture.width / (float)texture.height;
				rectTransform.DecreaseSizeToFitAspect(aspect);
			}
			CheckShouldDrawAgain();
		}
	}
}
