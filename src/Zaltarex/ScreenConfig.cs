/*
 * Derives screen and world sizes from the main camera and the screen.
 */
using UnityEngine;

namespace Zaltarex
{
    public static class ScreenConfig
    {
        public static Vector2 WORLD_SIZE
        {
            get
            {
                // Computed lazily on first read; a result of exactly zero would be recomputed on
                // every read.
                if (_WORLD_SIZE == Vector2.zero)
                {
                    _WORLD_SIZE = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
                }
                return _WORLD_SIZE;
            }
        }
        private static Vector2 _WORLD_SIZE = Vector2.zero;
        /// <summary>
        /// Fixed at type initialization using integer division, so an odd width of 1081 gives 540.
        /// </summary>
        public static readonly Vector2 SCREEN_CENTER = new Vector2(Screen.width / 2, Screen.height / 2);
    }
}
