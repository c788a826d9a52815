/*
 * On Start, points this canvas at the main camera and copies the UIManager canvas's CanvasScaler
 * settings, so both canvases scale UI the same way.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI
{
    public class DynamicCanvasInitializer : MonoBehaviour
    {
        /// <summary>
        /// Values are copied once; later changes to the main scaler are not followed.
        /// </summary>
        protected void Start()
        {
            Canvas self = GetComponent<Canvas>();
            Canvas otherCanvas = UIManager.instance.canvas;

            CanvasScaler myScaler = GetComponent<CanvasScaler>();
            CanvasScaler scaler = otherCanvas.GetComponent<CanvasScaler>();

            self.worldCamera = Camera.main;

            myScaler.uiScaleMode = scaler.uiScaleMode;
            myScaler.referenceResolution = scaler.referenceResolution;
            myScaler.screenMatchMode = scaler.screenMatchMode;
            myScaler.matchWidthOrHeight = scaler.matchWidthOrHeight;
            myScaler.referencePixelsPerUnit = scaler.referencePixelsPerUnit;
        }
    }
}
