/*
 * On every draw of its view, asks the notifications permission controller to show the request for
 * a fixed placement. The controller is fetched from ServiceLocator in Awake, so the locator must
 * already be initialized with that type registered.
 */
using UnityEngine;
using Zaltarex;

namespace Zaltarex.UI
{
    public class RequestNotificationsPermissionOnDraw : UIView
    {
        [SerializeField] private GameState.NotificationsRequestPlacement placement;
        private NotificationsPermissionController notificationsPermissionController;
        
        protected override void Awake()
        {
            base.Awake();
            notificationsPermissionController = ServiceLocator.Get<NotificationsPermissionController>();
        }

        public override void Draw(object message)
        {
            base.Draw(message);
            notificationsPermissionController.ShowNotificationsPermissionRequest(placement);
        }
    }
}
