/*
 * Root UI controller for menus whose message handling is the base behaviour, unchanged.
 */
using UnityEngine;

namespace Zaltarex.UI
{
    public class MenuController : RootUIController {
        public override void OnMessage<T>(T message)
        {
            base.OnMessage(message);
        }
    }
}
