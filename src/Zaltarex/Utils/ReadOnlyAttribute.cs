using UnityEngine;

namespace Zaltarex.Utils
{
    /// <summary>
    /// Shows a serialized field in the inspector without letting it be edited (runtime state
    /// that is only there to be watched).
    /// </summary>
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
