/*
 * Decides drawing only from the configurable boolean's current value and ignores any refresh
 * message.
 */
using Zaltarex.Config;

namespace Zaltarex.UI
{
    public class DrawIfConfiguredUI : ShouldDrawBase
    {
        public ConfigurableBool shouldDraw;

        public override bool ShouldDraw(object message = null)
        {
            return shouldDraw.Value;
        }
    }
}
