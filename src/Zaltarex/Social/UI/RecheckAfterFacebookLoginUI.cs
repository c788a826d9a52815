/*
 * Adds no draw condition of its own; it only makes the element re-evaluate ShouldDraw whenever the
 * Facebook login state changes.
 */
using Zaltarex.UI;

namespace Zaltarex.Social.UI
{
	public class RecheckAfterFacebookLoginUI : DrawableBase
	{
		protected void OnDestroy()
		{
			FacebookController.OnLoggedIn -= CheckShouldDrawAgain;
			FacebookController.OnLoggedOut -= CheckShouldDrawAgain;
		}

		public override bool ShouldDraw()
		{
			// Removing before adding keeps each call from adding a second subscription.
			FacebookController.OnLoggedIn -= CheckShouldDrawAgain;
			FacebookController.OnLoggedOut -= CheckShouldDrawAgain;

			FacebookController.OnLoggedIn += CheckShouldDrawAgain;
			FacebookController.OnLoggedOut += CheckShouldDrawAgain;

			return base.ShouldDraw();
		}
	}
}
