/*
 * Forwards each pointer click on this RectTransform to the OnInputCaptured subscribers; a click
 * with no subscriber is dropped.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class InputCapture : MonoBehaviour, IPointerClickHandler
    {
        public event Action<PointerEventData> OnInputCaptured;

        public void OnPointerClick(PointerEventData e)
        {
            if (OnInputCaptured != null)
                OnInputCaptured(e);
        }
    }
}
