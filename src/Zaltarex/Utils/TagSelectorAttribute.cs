/*
 * Defines a parameterless Unity PropertyAttribute that carries no data, serving purely as a
 * marker.
 */
using UnityEngine;

namespace Zaltarex.Utils
{
    public class TagSelectorAttribute : PropertyAttribute
    {

        public TagSelectorAttribute()
        {
        }
    }
}
