using System;
using UnityEngine;

namespace Zaltarex.Utils
{
    /// <summary>
    /// Lets an Object field take only objects that implement every one of the given interfaces
    /// (Unity cannot serialize interface-typed fields).
    /// </summary>
    public class ImplementsAllInterfacesAttribute : PropertyAttribute
    {
        public readonly Type[] interfaceTypes;

        public ImplementsAllInterfacesAttribute(params Type[] interfaceTypes)
        {
            this.interfaceTypes = interfaceTypes;
        }
    }
}
