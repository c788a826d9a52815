/*
 * Draw condition on the device name from BI.GetDeviceName: matching any prefix returns
 * showIfStartsWith, and matching none returns its inverse. With the defaults, a name that starts
 * with "iPhone10," draws.
 */
using Zaltarex.Reporting;
using UnityEngine;
using Zaltarex;

namespace Zaltarex.UI {
	public class DrawIfDeviceName : ShouldDrawBase
    {
        [SerializeField] bool showIfStartsWith = true;
        [SerializeField] string[] deviceNamePrefixes = {"iPhone10,"};


        public override bool ShouldDraw(object message = null)
        {
            string model = BI.GetDeviceName();
            foreach (var prefix in deviceNamePrefixes)
            {
                if (model.StartsWith(prefix))
                    return showIfStartsWith;
            }
            return !showIfStartsWith;
        }
    }
}
