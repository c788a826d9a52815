/*
 * Extends a LayoutElement in two ways. It caps the preferred height and width at set maxima,
 * checked two frames after each enable. It can also make the layout ignore this element while its
 * first child is inactive. That child check runs after the draw pass has visited the children and,
 * when monitorChildState is set, every frame in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(LayoutElement))]
    public class ExtendedLayoutElement : DrawableBase
    {
        public bool limitHeight;
        public float maxHeight;
        public bool limitWidth;
        public float maxWidth;

        [Tooltip("If 'Monitor Child State' is not set, this will check the state of the child after it is drawn and set Ignore Layout accordingly")]
        public bool ignoreLayoutIfChildIsDisabled;
        [Tooltip("If 'Ignore Layout if Child is Disabled' is set, this will monitor the child state to detect when it is disabled")]
        public bool monitorChildState;

        private float defaultHeight;
        private float defaultWidth;
        private LayoutElement layout;
        
        protected override void Awake()
        {
            base.Awake();

            layout = GetComponent<LayoutElement>();
            // The preferred sizes present at Awake become the defaults restored whenever the
            // measured size is within the limits.
            defaultHeight = layout.preferredHeight;
            defaultWidth = layout.preferredWidth;
        }
        
        protected void OnEnable()
        {
            StartCoroutine(SetSizeNextFrame());
        }

        protected void Update()
        {
            if (monitorChildState && ignoreLayoutIfChildIsDisabled)
                IgnoreLayoutIfChildIsDisabled();
        }

        public override void AfterDrawnChildren()
        {
            if (!ignoreLayoutIfChildIsDisabled)
                return;

            IgnoreLayoutIfChildIsDisabled();
        }

        private void IgnoreLayoutIfChildIsDisabled()
        {
            // Having no children counts as disabled, so an empty element is also left out of the
            // layout.
            layout.ignoreLayout = rectTransform.childCount == 0 || !rectTransform.GetChild(0).gameObject.activeSelf;
        }

        private IEnumerator SetSizeNextFrame()
        {
            // Skips two frames before reading sizeDelta, so the size measured is the one after
            // layout has run on the newly enabled element.
            yield return 0;
            yield return 0;

            // Example: with maxHeight 300, a measured height of 450 sets preferredHeight to 300,
            // while a measured height of 200 restores the Awake default.
            if (limitHeight && rectTransform.sizeDelta.y > maxHeight)
            {
                layout.preferredHeight = maxHeight;
            }
            else
            {
                layout.preferredHeight = defaultHeight;
            }

            if (limitWidth && rectTransform.sizeDelta.x > maxWidth)
            {
                layout.preferredWidth = maxWidth;
            }
            else
            {
                layout.preferredWidth = defaultWidth;
            }
        }
    }
}
