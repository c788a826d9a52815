using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.Social.UI
{
	[RequireComponent(typeof(Button))]
	public class FacebookInviteButton : FacebookSocialButton
	{
		/// <summary>
		/// Limited to invite app users only. APP_ONLY_INVITE property must be set to true in Facebook SDK Settings in Unity. Replaces "opt_out_suggestions" property
		/// </summary>
		public bool inviteAppUsers; 

		/// <summary>
		/// A string with the body of the request, maximum length is 60 characters.
		/// </summary>
		public string message = "Come play with me!";

		/// <summary>
		/// Dialog title, maximum length is 50 characters.
		/// </summary>
		public string title = "Invite Friends";

		public override void OnClick()
		{
			// Message and title are passed as set; keep them within 60 and 50 characters.
			FacebookSocialActions.Invite(message, inviteAppUsers, title);
		}
	}
}
