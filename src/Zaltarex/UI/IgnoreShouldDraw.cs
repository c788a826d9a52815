using UnityEngine;

namespace Zaltarex.UI
{
    /// <summary>
    /// If this popup or one of its parents, up until UIManager.POPUP_LEVEL, has this script on, the popup will get redrawn no matter what.
    /// Useful for e.g. having a name if the object was given by code. If this is used in a parent and the popup has what it needs to decide
    /// whether to be drawn or not, the popup will obviously use it's decide ShouldDraw method instead  
    /// </summary>
    public class IgnoreShouldDraw : MonoBehaviour
    {
    }
}
