using Fabric.Answers;
using Zaltarex.Engagement;
using Zaltarex.Reporting;
using Zaltarex.UI;
using Zaltarex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.Social.UI
{
	[RequireComponent(typeof(Button))]
	public class NativeShareButton : DrawableBase
	{
		/// <summary>
		/// The text body of the share
		/// </summary>
		[Tooltip("The text body of the share")]
		[ImplementsAllInterfaces(typeof(ITextModel))]
		[SerializeField] protected Object shareText; // set in Inspector

		/// <summary>
		/// PNG or JPEG picture to show with the share. Not supported on Android.
		/// </summary>
		[Tooltip("PNG or JPEG picture to show with the share. Not supported on Android. Optional")]
		[SerializeField] protected string imagePath;

		/// <summary>
		/// The link that will be shared. Will be added to the share text on Android.
		/// </summary>
		[Tooltip("The link that will be shared. Will be added to the share text on Android. Optional")]
		[SerializeField] protected string url;

		/// <summary>
		/// The subject of the post
		/// </summary>
		[Tooltip("The subject of the post. Optional")]
		[ImplementsAllInterfaces(typeof(ITextModel))]
		[SerializeField] protected Object subjectText; // set in Inspector

		protected override void Awake()
		{
			base.Awake();

			Button button = GetComponent<Button>();
			button.onClick.AddListener(OnClick);
		}

		protected void OnClick()
		{
			// shareText must be assigned and implement ITextModel; emojis are parsed in the body
			// only, not the subject.
			var inputText = ScriptableSingleton<NotificationsManager>.Instance.ParseEmojis((shareText as ITextModel).GetText());
			// Subject is optional and becomes empty when not set.
			string subject = subjectText == null ? string.Empty : (subjectText as ITextModel).GetText();
			PrepareShare(inputText, subject);
		}

		/// <summary>
		/// Change the share text here.
		/// </summary>
		protected virtual void PrepareShare(string text, string subject)
		{
			DoShare(text, subject, imagePath, url);
		}

		/// <summary>
		/// Do the share with the given share action. Please call this after you parse the text.
		/// </summary>
		protected void DoShare(string text, string subject, string imagePath, string url)
		{
			// Per the field notes, the image is not used on Android and the URL is added to the
			// text there.
			NativeShare.Share(text, imagePath, url, subject);

			// The analytics event records the subject as "item" and the URL as "data".
			var eventValues = BI.GetDataObject();
			eventValues["item"] = subject;
			eventValues["data"] = url;
			BI.Event("NativeShare", eventValues);
			// An empty subject is sent to Answers as null.
			Answers.LogShare(null, string.IsNullOrEmpty(subject) ? null : subject);
		}
	}
}
