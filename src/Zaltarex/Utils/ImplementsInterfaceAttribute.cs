using System;
using UnityEngine;

namespace Zaltarex.Utils
{
    /// <summary>
    /// Lets an Object field take only objects that implement the given interface (Unity cannot
    /// serialize interface-typed fields).
    /// </summary>
    public class ImplementsInterfaceAttribute : PropertyAttribute
    {
        public readonly Type interfaceType;

        public ImplementsInterfaceAttribute(Type interfaceType)
        {
            this.interfaceType = interfaceType;
        }
    }
}
