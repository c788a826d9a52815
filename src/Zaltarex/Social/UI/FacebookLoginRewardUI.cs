/*
 * Shows only when the base allows it and GameState grants a Facebook login reward.
 */
using Zaltarex.UI;

namespace Zaltarex.Social.UI
{
	public class FacebookLoginRewardUI : DrawableBase
	{
		public override bool ShouldDraw()
		{
			return base.ShouldDraw() && GameState.Instance.GiveRewardToFacebookLogin;
		}
	}
}
