/*
 * At Awake, compares the main camera's aspect ratio with a threshold using the chosen comparison.
 * Only when the comparison holds does it overwrite selected CanvasScaler settings and a
 * CameraResize flag with alternative values. Each override has its own bool, so settings left
 * unchecked keep their scene values. If the modified canvas is the UIManager's canvas, the manager
 * then recomputes its canvas size so it reflects the new scaler settings.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(CanvasScaler))]
    public class CanvasScalerModifier : MonoBehaviour
    {
        [SerializeField]
        private Camera mainCamera = default(Camera);
        [SerializeField]
        private bool modifyReferenceResolution = true;
        [ConditionalHide("modifyReferenceResolution", true)]
        [SerializeField]
        private Vector2 alternativeReferenceResolution;
        [SerializeField]
        private bool modifyMatchWidthOrHeight;
        [ConditionalHide("modifyMatchWidthOrHeight", true)]
        [SerializeField]
        private float alternativeMatchWidthOrHeight;
        [SerializeField]
        private bool modifyCameraResizeFitHeight;
        [ConditionalHide("modifyCameraResizeFitHeight", true)]
        [SerializeField]
        private bool alternativeCameraResizeFitHeight;

        /// <summary>
        /// Aspect is width divided by height: a 16:9 landscape screen gives about 1.78 and 4:3
        /// gives 1.333. So with GreaterThan and the default threshold, the overrides apply only on
        /// screens wider than 4:3.
        /// </summary>
        [Tooltip("NOTE: If the screen is portrait, the aspect ratio will be <1")]
        [SerializeField]
        private float aspectRatioThreshold = 1.333f;
        [SerializeField]
        private Comparison modifyWhenCameraAspectIs;        
        
        protected void Awake()
        {
            float camAspectRatio = mainCamera.aspect;

            bool meetsCondition = false;
            // meetsCondition stays false for any Comparison value not handled below, so nothing is
            // modified.
            switch (modifyWhenCameraAspectIs)
            {
                case Comparison.LessThan:
                    meetsCondition = camAspectRatio < aspectRatioThreshold;
                    break;
                case Comparison.LessThanOrEqual:
                    meetsCondition = camAspectRatio <= aspectRatioThreshold;
                    break;
                case Comparison.Equal:
                    // Uses Mathf.Approximately because an exact float match against the threshold
                    // would rarely hold.
                    meetsCondition = Mathf.Approximately(camAspectRatio, aspectRatioThreshold);
                    break;
                case Comparison.GreaterThanOrEqual:
                    meetsCondition = camAspectRatio >= aspectRatioThreshold;
                    break;
                case Comparison.GreaterThan:
                    meetsCondition = camAspectRatio > aspectRatioThreshold;
                    break;
            }

            if (meetsCondition)
            {
                CanvasScaler scaler = GetComponent<CanvasScaler>();

                if (modifyReferenceResolution)
                    scaler.referenceResolution = alternativeReferenceResolution;

                if (modifyMatchWidthOrHeight)
                    scaler.matchWidthOrHeight = alternativeMatchWidthOrHeight;

                if (modifyCameraResizeFitHeight)
                {
                    CameraResize resizer = mainCamera.GetComponent<CameraResize>();
                    resizer.stretchToFitDesignHeight = alternativeCameraResizeFitHeight;
                }
                
                // Only the UIManager's own canvas triggers a recalculation; other canvases using
                // this component leave the manager alone.
                if (UIManager.instance != null && UIManager.instance.canvas.transform == transform)
                {
                    UIManager.instance.CalculateCanvasSize();
                }
            }
        }
    }

}
