/*
 * Keeps a profile picture in step with the login state for a given user id, leaving the display
 * itself to subclasses through SetTexture. Login and logout events, drawing and SetUserId all lead
 * to SetImage. When logged in with an id, SetImage starts an asynchronous fetch that is answered
 * later in OnPictureResponse; otherwise it shows the cached picture or the placeholder. The
 * picture subscription is removed when a matching response arrives or the object is destroyed, not
 * on disable.
 */
namespace Zaltarex.Social
{
    using Reporting;
    using Zaltarex.UI;
    using UnityEngine;
    using Utils;

    public abstract class FacebookProfilePictureBase : DrawableBase
    {
        public bool showOnlyWhenLoggedIn = false;
        protected string userId;
        
        protected Texture imagePlacholder;
        public int desiredSize = 0;

        [Tooltip("If assigned, the parent object will be hidden until a real profile picture is downloaded")]
        public GameObject parentObject;

        public int requestSize = 128;

        protected void OnEnable()
        {
            if (this.showOnlyWhenLoggedIn)
            {
                // With showOnlyWhenLoggedIn, a logout hides the object; otherwise it redraws,
                // which falls back to a cached picture or the placeholder.
                FacebookController.OnLoggedOut += Hide;
            }
            else
            {
                FacebookController.OnLoggedOut += SetImage;
            }
            FacebookController.OnLoggedIn += SetImage;
        }

        protected void OnDisable()
        {
            // All three are removed whatever the flag, since removing a handler that was not added
            // has no effect.
            FacebookController.OnLoggedIn -= SetImage;
            FacebookController.OnLoggedOut -= Hide;
            FacebookController.OnLoggedOut -= SetImage;
        }

        protected void OnDestroy()
        {
            FacebookUserDetails.OnPictureResponse -= OnPictureResponse;
        }

        public override bool ShouldDraw()
        {
            return base.ShouldDraw() && (!showOnlyWhenLoggedIn || FacebookController.Instance.IsLoggedIn);
        }

        public override bool OnDraw()
        {
            if (!base.OnDraw())
            {
                return false;
            }
            SetImage();
            return true;
        }

        public void SetUserId(string newUserId)
        {
            this.userId = newUserId;
            SetImage();
        }

        protected virtual string GetUserId()
        {
            return this.userId;
        }
        void OnPictureResponse(string id, Texture picture)
        {
            try {
                if (!Utilities.IsAlive(this)) {
                    return;
                }
            }
            catch (System.Exception ex) {
                try {
                    BI.Error("FBPictureNull" + (gameObject == null), ex);
                } catch(System.Exception ea) {
                    BI.Error("FBPictureNull2", ea);
                }
                return;
            }
            try {
                // Responses for other ids or without a picture leave the subscription in place so
                // the awaited one can still arrive.
                if (id != GetUserId() || picture == null) {
                    return;
                }
            } catch(System.Exception e) {
                BI.Error("FBPictureIDCheck", e);
                return;
            }
            FacebookUserDetails.OnPictureResponse -= OnPictureResponse;
            try { 
                SetTexture(picture);

                if(parentObject != null)
                {
                    parentObject.SetActive(true);
                }
            } catch(System.Exception e)
            {
                BI.Error("FBPictureSetTexture",e);
            }
        }

        public void SetImage()
        {
            if (!Utilities.IsAlive(this)) {
                return;
            }

            string id = GetUserId();

            if (FacebookController.Instance.IsLoggedIn)
            {

                // Logged in with an empty id falls through to the placeholder, as does a
                // logged-out user with no cached picture.
                if (!string.IsNullOrEmpty(id))
                {
                    // The parent stays hidden until a matching picture arrives in
                    // OnPictureResponse.
                    if (parentObject != null)
                    {
                        parentObject.SetActive(false);
                    }

                    // Removing first keeps repeated calls from subscribing twice.
                    FacebookUserDetails.OnPictureResponse -= OnPictureResponse;
                    FacebookUserDetails.OnPictureResponse += OnPictureResponse;
                    FacebookUserDetails.FetchPicture(id, requestSize, requestSize);
                    return;
                }
            }
            else
            {
                FacebookUserDetails user = FacebookUserDetails.Get(id);
                if (user != null && user.picture != null)
                {
                    SetTexture(user.picture);
                    return;
                }
            }

            SetTexture(imagePlacholder);
        }

        protected abstract void SetTexture(Texture textureToSet);
    }
}
