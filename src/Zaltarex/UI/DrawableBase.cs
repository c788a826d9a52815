using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Zaltarex.UI {
    public abstract class DrawableBase : ZaltarexUIBehaviour, IDrawable
    {
        /// <summary>
        /// Null until first read or Awake; it caches whether the object started active.
        /// </summary>
        private bool? _isInitiallyEnabled;
        private bool IsInitiallyEnabled
        {
            get
            {
                if (_isInitiallyEnabled == null)
                {
                    // Read lazily so a component that hasn't run Awake yet still reports its real
                    // starting activeSelf.
                    _isInitiallyEnabled = gameObject.activeSelf;
                }

                return _isInitiallyEnabled.Value;
            }
        }
        
        protected virtual void Awake()
        {
            // need to do this for nested components' awake to call this
            _isInitiallyEnabled = true;
        }

        public virtual bool ShouldDraw()
        {
            // An object that started inactive and never woke is never drawn.
            return IsInitiallyEnabled && Utilities.IsAlive(this);
        }

        /// <summary>
        /// Returns whether should keep drawing the hierarchy this drawable is in or not (if false, doesn't continue through children)
        /// </summary>
        public virtual bool OnDraw()
        {
            // Stops the draw when a live parent is inactive in the hierarchy, since children under
            // it can't show.
            if (transform.parent != null && Utilities.IsAlive(transform.parent) && !transform.parent.gameObject.activeInHierarchy)
                return false;
            
            return true;
        }

        /// <summary>
        /// Called only if it returned true in ShouldDraw and after all children have been drawn
        /// </summary>
        public virtual void AfterDrawnChildren()
        {
        }

        /// <summary>
        /// Can be called by code (from the outside) to hide the drawable
        /// </summary>
        public void Hide()
        {
            // The == null check uses Unity's override, which catches destroyed objects still
            // referenced in C#.
            if (this == null || !Utilities.IsAlive(this))
                return;

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Can be called by code (from the outside) to force the drawable to redraw itself,
        /// also possibly hiding itself if it shouldn't be drawn
        /// </summary>
        public void CheckShouldDrawAgain()
        {
            if (this == null || !Utilities.IsAlive(this))
                return;

            // Redraws through DrawUI without forcing, so the object can hide itself if ShouldDraw
            // is false.
            ZaltarexMenu.DrawUI(gameObject, false, false);
        }
    }

}
