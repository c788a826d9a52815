namespace Zaltarex.Social
{
    using UnityEngine;
    using Utils;
    /// <summary>
    /// Hides its GameObject once the player is logged in, either through the OnLoggedIn event or by
    /// polling each frame.
    /// </summary>
    public class FacebookLoginPoller : MonoBehaviour
    {
        protected void Start()
        {
            // When already logged in, the object is hidden at once; disabling here also runs
            // OnDisable, which removes a handler that was never added; that is harmless.
            if (FacebookController.Instance != null && FacebookController.Instance.IsLoggedIn)
            {
                Hide();
                this.enabled = false;
                return;
            }
            FacebookController.OnLoggedIn += Hide;
        }

        protected void OnDisable()
        {
            FacebookController.OnLoggedIn -= Hide;
        }

        protected void Update()
        {
            if (FacebookController.Instance != null && FacebookController.Instance.IsLoggedIn)
            {
                // Login may have completed without the event reaching subscribers, so it is
                // reposted. That also reaches Hide on this object, before disabling removes the
                // handler.
                FacebookController.RepostLoggedInEvent();
                this.enabled = false;
                return;
            }
        }

        public void Hide()
        {
            if (!Utilities.IsAlive(this))
            {
                return;
            }

            this.gameObject.SetActive(false);
        }
    }
}
