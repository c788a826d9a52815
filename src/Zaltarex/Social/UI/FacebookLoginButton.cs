/*
 * Toggles Facebook login through the shared FacebookController, subscribing to its static login
 * events in Start and removing them in OnDestroy; after a logout request, Update polls each frame
 * until logout shows, then redraws.
 */
namespace Zaltarex.Social.UI {
	using UnityEngine;
	using UnityEngine.UI;
	[RequireComponent(typeof(Button), typeof(Image))]
	public class FacebookLoginButton : LoginToggleButton {
		private bool waitForLogout = false;
		public bool hideIfForceFacebook = true;
		protected override bool IsLoggedIn {
			get {
				// No controller counts as logged out.
				if (FacebookController.Instance == null) {
					return false;
				}
				return FacebookController.Instance.IsLoggedIn;
			}
		}
		protected override void Login() {
			FacebookController.Instance.Login();
		}
		protected override void Logout() {
			// Set first so Update redraws the image once IsLoggedIn turns false.
			waitForLogout = true;
			FacebookController.Instance.Logout();
		}
		protected override void Start() {
			base.Start();
			if (hideWhenLoggedIn) {
				FacebookController.OnLoggedIn += Disable;
			} else {
				FacebookController.OnLoggedIn += SetButtonImage;
				FacebookController.OnLoggedOut += SetButtonImage;
			}
			CheckShouldDrawAgain();
		}
		protected void OnDestroy() {
			// Removes all three handlers whichever were added; removing one never added does
			// nothing.
			FacebookController.OnLoggedIn -= Disable;
			FacebookController.OnLoggedIn -= SetButtonImage;
			FacebookController.OnLoggedOut -= SetButtonImage;
		}
		protected void Update() {
			if (waitForLogout == true && IsLoggedIn == false) {
				waitForLogout = false;
				SetButtonImage();
			}
		}
	}
}
