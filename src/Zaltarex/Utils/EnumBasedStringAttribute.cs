using System;
using UnityEngine;

namespace Zaltarex.Utils
{
    /// <summary>
    /// Shows a string field as a choice among the names of the given enum, so the string stays
    /// valid while the enum's numbers may change.
    /// </summary>
    public class EnumBasedStringAttribute : PropertyAttribute
    {
        public readonly Type enumType;

        public EnumBasedStringAttribute(Type enumType)
        {
            this.enumType = enumType;
        }
    }
}
