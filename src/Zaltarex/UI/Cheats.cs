using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zaltarex.UI
{
    /// <summary>
    /// Hidden cheats entered as taps on screen areas in a set order. Each cheat follows its own
    /// sequence; a tap off the sequence starts it over, and a completed sequence calls
    /// OnCheatActivated with the cheat's name.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Cheats : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>The screen in thirds.</summary>
        public enum Area
        {
            TopLeft, Top, TopRight,
            Left, Center, Right,
            BottomLeft, Bottom, BottomRight
        }

        [Serializable]
        public class Cheat
        {
            public string name;
            public Area[] taps;
            [NonSerialized]
            public int entered;
        }

        public Cheat[] cheats;

        protected virtual void OnEnable()
        {
            foreach (var cheat in cheats)
            {
                cheat.entered = 0;
            }
        }

        public void OnPointerClick(PointerEventData e)
        {
            var area = AreaOf(e.position);
            foreach (var cheat in cheats)
            {
                if (cheat.taps[cheat.entered] == area)
                {
                    cheat.entered++;
                }
                else
                {
                    // A wrong tap may itself be the first of the sequence.
                    cheat.entered = cheat.taps[0] == area ? 1 : 0;
                }

                if (cheat.entered == cheat.taps.Length)
                {
                    cheat.entered = 0;
                    OnCheatActivated(cheat.name);
                }
            }
        }

        protected virtual void OnCheatActivated(string cheatName)
        {
        }

        static Area AreaOf(Vector2 position)
        {
            var column = Mathf.Clamp((int)(position.x * 3 / Screen.width), 0, 2);
            var row = 2 - Mathf.Clamp((int)(position.y * 3 / Screen.height), 0, 2);
            return (Area)(row * 3 + column);
        }
    }
}
