using Zaltarex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.Social.UI
{
	[RequireComponent(typeof(Button))]
	public class FacebookShareButton : DrawableBase
	{
		/// <summary>
		/// The link that clicking the post would go to
		/// </summary>
		[Tooltip("The link that clicking the post would go to")]
		public string link;

		/// <summary>
		/// The title of the post
		/// </summary>
		[Tooltip("The title of the post")]
		public string title;

		/// <summary>
		/// The text body of the post
		/// </summary>
		[Tooltip("The text body of the post")]
		public string postBody;

		/// <summary>
		/// PNG or JPEG picture URL to show with the post. Must be at least 200x200px.
		/// See https://developers.facebook.com/docs/sharing/best-practices#images
		/// </summary>
		[Tooltip("PNG or JPEG picture URL to show with the post. Must be at least 200x200px. See https://developers.facebook.com/docs/sharing/best-practices#images")]
		public string pictureURL;

		/// <summary>
		/// If true, will be hidden after sharing.
		/// </summary>
		public bool hideAfterShare;

		protected override void Awake()
		{
			base.Awake();

			Button button = GetComponent<Button>();
			button.onClick.AddListener(OnClick);
		}

		protected void OnClick()
		{
			// Subscribed per click; the handler removes itself on the first completion it sees.
			FacebookSocialActions.OnShareCompleted += OnShareCompleted;
			FacebookSocialActions.Share(link, title, postBody, pictureURL);
		}

		protected void OnDestroy()
		{
			// A share still pending when the button goes must not call back into it.
			FacebookSocialActions.OnShareCompleted -= OnShareCompleted;
		}

		/// <summary>
		/// The result argument is ignored; hiding happens whatever the share outcome.
		/// </summary>
		private void OnShareCompleted(string unused)
		{
			FacebookSocialActions.OnShareCompleted -= OnShareCompleted;

			if (hideAfterShare)
			{
				Hide();
			}
		}
	}
}
