/*
 * Draw condition that is true when connectivity equals the flag, so the default false draws only
 * while offline.
 */
using UnityEngine;

namespace Zaltarex.UI
{
    public class DrawIfHasInternetConnection : ShouldDrawBase {

        [SerializeField] bool drawIfHasConncetion = false;

        
        public override bool ShouldDraw(object message = null)
        {
            return drawIfHasConncetion == InternetConnectionChecker.IsConnected;
        }
    }
}
