/*
 * Shows the element only when the Facebook login state equals showIfLoggedIn, and re-evaluates
 * drawing whenever the player logs in or out.
 */
using Zaltarex.UI;

namespace Zaltarex.Social.UI
{
	public class FacebookLoginUI : DrawableBase
	{
		public bool showIfLoggedIn;

		protected void OnDestroy()
		{
			FacebookController.OnLoggedIn -= CheckShouldDrawAgain;
			FacebookController.OnLoggedOut -= CheckShouldDrawAgain;
		}

		public override bool ShouldDraw()
		{
			// Unsubscribing first keeps repeated ShouldDraw calls from stacking duplicate
			// handlers.
			FacebookController.OnLoggedIn -= CheckShouldDrawAgain;
			FacebookController.OnLoggedOut -= CheckShouldDrawAgain;

			FacebookController.OnLoggedIn += CheckShouldDrawAgain;
			FacebookController.OnLoggedOut += CheckShouldDrawAgain;

			return base.ShouldDraw() && showIfLoggedIn == ScriptableSingleton<FacebookController>.Instance.IsLoggedIn;
		}
	}
}
