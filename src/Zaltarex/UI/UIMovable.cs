/*
 * Slides a RectTransform in from, or out to, a screen edge by animating its anchored position,
 * pivot and anchors from a source pose to a target pose, timed in real seconds so Time.timeScale
 * has no effect. The resting layout is captured in Awake and is the target when moving in and the
 * source when moving out. MoveInFrom and MoveOutTo only set the source, target and timing; Update
 * interpolates each frame and restores the resting layout when a transition ends. Either direction
 * can reverse the other from its current pose. Repeating the direction already in progress is
 * ignored.
 */
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    /// <summary>
    /// This script controls the position of the UI element - based on the set positions and selected animation
    /// </summary>
    public class UIMovable : ZaltarexUIBehaviour
    {
        public enum ScreenEdge
        {
            None,
            Left,
            Top,
            Right,
            Bottom
        }

        public ScreenEdge moveInFromEdge;
        public ScreenEdge moveOutToEdge;

        protected void Awake()
        {
            ResetOriginalTransform();
        }

        /// <summary>
        /// Call again after the resting layout is changed at runtime; otherwise later moves return
        /// the element to the old layout.
        /// </summary>
        public void ResetOriginalTransform()
        {
            originalPosition   = rectTransform.anchoredPosition;
            originalPivot      = rectTransform.pivot;
            originalAnchorMin  = rectTransform.anchorMin;
            originalAnchorMax  = rectTransform.anchorMax;
        }

        public bool MoveIn()
        {
            MoveInFrom(moveInFromEdge);

            // With None the transition still runs, but source equals target, so false tells the
            // caller that nothing visibly moved.
            return moveInFromEdge != ScreenEdge.None;
        }
    
        public void MoveInFrom(ScreenEdge edge)
        {
            shouldHide = false;

            // isOnScreen is set only when a move-in has finished. While a popup is showing, each
            // extra request is counted, and every count makes one later MoveOutTo do nothing.
            if (isOnScreen)
            {
                if(UIManager.instance.isShowingPopup)
                {
                    timesReshown++;
                }

                return;
            }

            // If is currently moving
            if (transitionTime > 0f)
            {
                // This call is redundant
                if(isMovingIn)
                {
                    return;
                }

                // Reversing a move-out midway: start from the current pose so the element does not
                // jump back to the edge.
                sourcePosition = rectTransform.anchoredPosition;
                sourcePivot    = rectTransform.pivot;
                sourceAnchorMin = rectTransform.anchorMin;
                sourceAnchorMax = rectTransform.anchorMax;
            }
            else
            {
                // Set pivot and modify position to edge on screen
                sourcePosition  = SetPositionToEdge(originalPosition, edge);
                sourcePivot     = SetPivotToEdge(originalPivot, edge);
                sourceAnchorMin = SetAnchorToEdge(originalAnchorMin, edge);
                sourceAnchorMax = SetAnchorToEdge(originalAnchorMax, edge);
            }

            // Set before the early pose write below, so Update picks the move-in easing and a
            // later MoveOutTo sees this as a move-in it may interrupt.
            isMovingIn = true;

            targetPosition   = originalPosition;
            targetPivot      = originalPivot;
            targetAnchorMin  = originalAnchorMin;
            targetAnchorMax  = originalAnchorMax;

            transitionStartTime = Time.realtimeSinceStartup;
            // Moving in takes 0.4 s, moving out 0.25 s.
            transitionTime = 0.4f;

            if(rectTransform)
            {
                rectTransform.anchoredPosition = sourcePosition;
                rectTransform.pivot            = sourcePivot;
                rectTransform.anchorMin        = sourceAnchorMin;
                rectTransform.anchorMax        = sourceAnchorMax;
            }
        }

        /// <summary>
        /// Zeroes only the axis of travel, e.g. (120, -40) with Left gives (0, -40); the other axis
        /// keeps its resting value.
        /// </summary>
        private static Vector2 SetPositionToEdge(Vector2 position, ScreenEdge edge)
        {
            switch (edge)
            {
                case ScreenEdge.Left:
                case ScreenEdge.Right:
                    position.x = 0;
                    break;
                case ScreenEdge.Top:
                case ScreenEdge.Bottom:
                    position.y = 0;
                    break;
            }

            return position;
        }

        /// <summary>
        /// Puts the pivot on the element's side nearest the screen, so together with the edge
        /// anchor and a zero position the element sits just outside the parent. For example, with
        /// Left the element's right side (pivot.x 1) lands on the parent's left edge (anchor.x 0).
        /// </summary>
        private static Vector2 SetPivotToEdge(Vector2 pivot, ScreenEdge edge)
        {
            switch (edge)
            {
                case ScreenEdge.Left:
                    pivot.x = 1;
                    break;
                case ScreenEdge.Top:
                    pivot.y = 0;
                    break;
                case ScreenEdge.Right:
                    pivot.x = 0;
                    break;
                case ScreenEdge.Bottom:
                    pivot.y = 1;
                    break;
            }

            return pivot;
        }

        /// <summary>
        /// Applied to both anchorMin and anchorMax, so on the axis of travel they collapse onto the
        /// same parent edge.
        /// </summary>
        private static Vector2 SetAnchorToEdge(Vector2 anchor, ScreenEdge edge)
        {
            switch (edge)
            {
                case ScreenEdge.Left:
                    anchor.x = 0;
                    break;
                case ScreenEdge.Top:
                    anchor.y = 1;
                    break;
                case ScreenEdge.Right:
                    anchor.x = 1;
                    break;
                case ScreenEdge.Bottom:
                    anchor.y = 0;
                    break;
            }

            return anchor;
        }

        public bool MoveOut(bool hide = true)
        {
            bool moved = MoveOutTo(moveOutToEdge, hide);

            // Reports false both when the request was refused and when the edge is None.
            return moved && moveOutToEdge != ScreenEdge.None;
        }
        
        public bool MoveOutTo(ScreenEdge edge, bool hide = true)
        {
            // Each swallowed call uses up one reshow count and reports false.
            if(timesReshown > 0) // Something reshown UI, stop it from hiding
            {
                timesReshown--;
                return false;
            }

            // Read by Hide once the transition finishes; MoveInFrom sets it back to false.
            shouldHide = hide;

            if (transitionTime > 0f) // Interrupt 'move in' animation
            {
                // Already moving out: keep that transition and report false.
                if (!isMovingIn)
                {
                    return false;
                }

                sourcePosition  = rectTransform.anchoredPosition;
                sourcePivot     = rectTransform.pivot;
                sourceAnchorMin = rectTransform.anchorMin;
                sourceAnchorMax = rectTransform.anchorMax;
            }
            else
            {
                sourcePosition    = originalPosition;
                sourcePivot       = originalPivot;
                sourceAnchorMin   = originalAnchorMin;
                sourceAnchorMax   = originalAnchorMax;
            }

            // Cleared at once, so a MoveInFrom during the move-out does not take its
            // already-on-screen early return.
            isOnScreen = false;
            isMovingIn = false;
            
            targetPosition = SetPositionToEdge(originalPosition, edge);
            targetPivot    = SetPivotToEdge(originalPivot, edge);
            targetAnchorMin = SetAnchorToEdge(originalAnchorMin, edge);
            targetAnchorMax = SetAnchorToEdge(originalAnchorMax, edge);

            transitionStartTime = Time.realtimeSinceStartup;
            transitionTime = 0.25f;

            if (rectTransform)
            {
                rectTransform.anchoredPosition = sourcePosition;
                rectTransform.pivot            = sourcePivot;
                rectTransform.anchorMin        = sourceAnchorMin;
                rectTransform.anchorMax        = sourceAnchorMax;
            }

            return true;
        }

        /// <summary>
        /// With force false, this only deactivates the object after a MoveOutTo that asked to hide,
        /// because MoveInFrom clears the flag.
        /// </summary>
        public void Hide(bool force = false)
        {
            if (shouldHide || force)
            {
                gameObject.SetActive(false);
            }
        }

        public bool IsMoving()
        {
            // Update sets transitionTime to exactly 0 when a transition ends, so any nonzero value
            // means a move is running.
            return !(Mathf.Approximately(transitionTime, 0.0f));
        }

        private Vector2 originalPosition;
        private Vector2 originalPivot;
        private Vector2 originalAnchorMin;
        private Vector2 originalAnchorMax;

        private Vector2 sourcePosition;
        private Vector2 sourcePivot;
        private Vector2 sourceAnchorMin;
        private Vector2 sourceAnchorMax;
        private Vector2 targetPosition;
        private Vector2 targetPivot;
        private Vector2 targetAnchorMin;
        private Vector2 targetAnchorMax;

        private float   transitionStartTime;
        private float   transitionTime;
        private bool    isMovingIn;
        private bool    isOnScreen;
        private bool    shouldHide = true;
        private int     timesReshown;

        protected void Update()
        {
            if (transitionTime > 0f && rectTransform)
            {
                // Elapsed time over duration, capped at 1; for example, 0.1 s into a 0.4 s move-in
                // gives 0.25.
                float progress = Mathf.Min(1, (Time.realtimeSinceStartup - transitionStartTime) / transitionTime);

                // LerpUnclamped below lets an eased value outside 0..1 carry the pose past its
                // endpoints.
                float lerpProgress = isMovingIn ? EaseUtils.EaseOutOvershoot1(progress) : EaseUtils.EaseIn(progress);

                rectTransform.anchoredPosition = Vector2.LerpUnclamped(sourcePosition, targetPosition, lerpProgress);
                rectTransform.pivot            = Vector2.LerpUnclamped(sourcePivot, targetPivot, lerpProgress);
                rectTransform.anchorMin        = Vector2.LerpUnclamped(sourceAnchorMin, targetAnchorMin, lerpProgress);
                rectTransform.anchorMax        = Vector2.LerpUnclamped(sourceAnchorMax, targetAnchorMax, lerpProgress);

                // The Min above caps progress at exactly 1, so this finish step runs on the first
                // frame at or past the duration.
                if (Mathf.Approximately(progress, 1))
                {
                    transitionTime = 0;

                    isOnScreen = isMovingIn;
                    if (!isMovingIn)
                    {
                        Hide();
                    }

                    // The resting layout is restored even after a move-out, so the inactive object
                    // is ready for the next MoveInFrom, which sets the edge pose itself.
                    rectTransform.anchoredPosition = originalPosition;
                    rectTransform.pivot            = originalPivot;
                    rectTransform.anchorMin        = originalAnchorMin;
                    rectTransform.anchorMax        = originalAnchorMax;
                }
            }
        }
    }
}
