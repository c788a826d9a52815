/*
 * Button whose click calls ReplayKitManager.StopBroadcast.
 */
using Zaltarex.UI;

namespace Zaltarex.Engagement.Screencast.UI
{
	public class StopBroadcastButton : NormalButton
    {
		public override void OnClick() {
			ReplayKitManager.StopBroadcast();
         }
	}
}
