/*
 * Base for Facebook buttons that run the subclass OnClick when pressed, draw only while logged in,
 * and hide on logout.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.Social.UI
{
	[RequireComponent(typeof(Button))]
	public abstract class FacebookSocialButton : Zaltarex.UI.DrawableBase
	{
		public abstract void OnClick();

		protected virtual void Start()
		{
			FacebookController.OnLoggedOut += Hide;
			
			Button button = GetComponent<Button>();
			button.onClick.AddListener(OnClick);
		}

		protected void OnDestroy()
		{
			// Without this, the static event keeps calling Hide on a destroyed button.
			FacebookController.OnLoggedOut -= Hide;
		}

		public override bool ShouldDraw()
		{
			return base.ShouldDraw() && ScriptableSingleton<FacebookController>.Instance.IsLoggedIn;
		}
	}
}
