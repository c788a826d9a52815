using Zaltarex.UI;
using Zaltarex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.Social.UI
{
	/// <summary>
	/// Popup that asks the user to save their progress in FB.
	/// </summary>
	public class SaveProgressOnFacebookPopup : MonoBehaviour
	{
		/// <summary>
		/// Button that saves the progress.
		/// </summary>
		public Button saveProgressButton;

		/// <summary>
		/// Text to show if the player decides not to save their progress. This will be shown when all permissions are denied.
		/// </summary>
		public string dontSaveProgressText;

		/// <summary>
		/// The ID for localization for the text to show if the player decides not to save their progress.
		/// This will be shown when all permissions are denied.
		/// </summary>
		public string dontSaveProgressTextId;

		protected void OnEnable()
		{
			// Closing this popup any way other than the save button counts as declining.
			UIManager.OnPopupHidden += OnDontSaveProgress;
			saveProgressButton.onClick.AddListener(OnSaveProgress);
		}

		protected void OnDisable()
		{
			UIManager.OnPopupHidden -= OnDontSaveProgress;
			// A permission result that arrives after disabling is dropped and shows nothing.
			FacebookLeaderboard.OnGotPermissions -= OnGotPermission;
			saveProgressButton.onClick.RemoveListener(OnSaveProgress);
		}

		private void OnSaveProgress()
		{
			// Unsubscribe first so hiding the popup here does not show the decline message.
			UIManager.OnPopupHidden -= OnDontSaveProgress;
			UIManager.instance.HidePopup(Menu.SaveProgressOnFacebookPopup.ToString());

			// Remove then add, so repeated clicks leave a single subscription.
			FacebookLeaderboard.OnGotPermissions -= OnGotPermission;
			FacebookLeaderboard.OnGotPermissions += OnGotPermission;
			FacebookLeaderboard.RequestPublishPermissions();
		}

		private void OnDontSaveProgress(string popup)
		{
			// Fires for every hidden popup; only this one is handled.
			if (popup != Menu.SaveProgressOnFacebookPopup.ToString())
			{
				return;
			}

			// Handled once per enable.
			UIManager.OnPopupHidden -= OnDontSaveProgress;
			if (!Utilities.IsAlive(this)) // won't happen
			{
				return;
			}

			if (!string.IsNullOrEmpty(dontSaveProgressText))
			{
				UIManager.instance.ShowInfoLocalized(dontSaveProgressText, dontSaveProgressTextId);
			}
		}

		private void OnGotPermission(bool success)
		{
			FacebookLeaderboard.OnGotPermissions -= OnGotPermission;
			if (!success)
			{
				// A permission denial goes through the decline path to show the same message.
				OnDontSaveProgress(Menu.SaveProgressOnFacebookPopup.ToString());
			}
		}
	}
}
