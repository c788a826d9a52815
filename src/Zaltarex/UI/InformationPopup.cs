/*
 * Turns clicks on a yes button and a no button into one static event carrying the answer, so
 * listeners need no reference to a popup instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI
{
    public class InformationPopup : MonoBehaviour
    {
        public Button yesButton, noButton;

        public enum DialogResponse { Yes, No }

        public static event Action<DialogResponse> OnDialogResponse;

        protected void Awake()
        {
            yesButton.onClick.AddListener(() => { if (OnDialogResponse != null) OnDialogResponse(DialogResponse.Yes); });
            noButton.onClick.AddListener(() => { if (OnDialogResponse != null) OnDialogResponse(DialogResponse.No); });
        }
    }
}
