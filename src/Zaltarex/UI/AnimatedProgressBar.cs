/*
 * Drives progress bars through Animator components. A single bar turns a fraction into an
 * animation position and then stops the Animator there. A segmented bar fills whole segments and
 * fires a highlight trigger on the newest filled one. Both cache their Animators in Awake, so the
 * setters depend on Awake having run.
 */
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(Animator))]
    public class AnimatedProgressBar : MonoBehaviour
    {
        protected void Awake()
        {
            animatorComponent = GetComponent<Animator>();
        }

        public void SetProgress(float progress)
        {
            GraphicsUtils.PlayFromNormalizedTime(animatorComponent, progress, int.MinValue, 0);
            // Speed 0 stops the Animator from advancing, so the bar holds the pose set above
            // instead of playing on.
            animatorComponent.speed = 0;
        }

        private Animator animatorComponent;
    }

    public class AnimatedSegmentedProgressBar : SegmentedProgressBar
    {
        /// <summary>
        /// Hashed once so each trigger call skips the string lookup.
        /// </summary>
        private static readonly int HIGHLIGHT_SEGMENT_ID = Animator.StringToHash("highlight");

        protected void Awake()
        {
            segmentAnimators = new Animator[segments.Length];
            for (int i = 0; i < segments.Length; ++i)
            {
                segmentAnimators[i] = segments[i].GetComponent<Animator>();
            }
        }

        public void SetPercentProgressAnimated(float progress)
        {
            // A small margin makes up for float error before the cast truncates. For example, 0.3
            // with 10 segments could give 2.9999 and become 2 without it.
            SetProgressAnimated((int) (progress * segments.Length + 0.0001f));
        }

        public void SetProgressAnimated(int segmentsToSet)
        {
            // Counts above the segment total are ignored entirely. Zero still clears through
            // SetProgress but fires no trigger.
            if (segmentsToSet > segments.Length)
            {
                return;
            }

            SetProgress(segmentsToSet);
            if (segmentsToSet > 0)
            {
                // Only the last filled segment is highlighted: for example, 3 triggers the
                // Animator at index 2.
                segmentAnimators[segmentsToSet - 1].SetTrigger(HIGHLIGHT_SEGMENT_ID);
            }
        }

        private Animator[] segmentAnimators;
    }
}
