using UnityEngine;
using UnityEngine.UI;
using Zaltarex.UI;

namespace Zaltarex.Social.UI
{
	/// <summary>
	/// A button that logs in while logged out and logs out while logged in. Its image shows the
	/// action it offers: the Image's sprite at Awake for login, logoutImage for logout.
	/// </summary>
	[RequireComponent(typeof(Button), typeof(Image))]
	public abstract class LoginToggleButton : DrawableBase
	{
		[Tooltip("Hidden once logged in, instead of offering to log out")]
		public bool hideWhenLoggedIn;

		[SerializeField]
		private Sprite logoutImage = default(Sprite);
		private Sprite loginImage;
		private Image imageComponent;

		protected abstract bool IsLoggedIn { get; }
		protected abstract void Login();
		protected abstract void Logout();

		protected override void Awake()
		{
			base.Awake();
			imageComponent = GetComponent<Image>();
			loginImage = imageComponent.sprite;
		}

		protected virtual void Start()
		{
			GetComponent<Button>().onClick.AddListener(OnClick);
		}

		public override bool ShouldDraw()
		{
			return base.ShouldDraw() && !(hideWhenLoggedIn && IsLoggedIn);
		}

		public override bool OnDraw()
		{
			if (!base.OnDraw())
				return false;

			SetButtonImage();
			return true;
		}

		protected void OnClick()
		{
			if (IsLoggedIn)
				Logout();
			else
				Login();
		}

		protected void SetButtonImage()
		{
			imageComponent.sprite = IsLoggedIn ? logoutImage : loginImage;
		}

		protected void Disable()
		{
			Hide();
		}
	}
}
