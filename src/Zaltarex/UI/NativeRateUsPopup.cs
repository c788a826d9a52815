/*
 * When drawn, optionally hides the topmost popup, asks for the native review prompt, then marks
 * the game as rated in GameState and saves it.
 */
using System.Diagnostics;
using Zaltarex.UI;
using Zaltarex.Utils;

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace Zaltarex.UI
{
    public class NativeRateUsPopup : DrawableBase
    {
        /// <summary>
        /// When true, OnDraw hides the last popup before requesting the review.
        /// </summary>
        [SerializeField]
        private bool dismissCurrentPopup = true;

        public override bool ShouldDraw()
        {
            if (!base.ShouldDraw())
                return false;

            return false;
        }
        
        public override bool OnDraw()
        {
            if (!base.OnDraw())
                return false;

            if (dismissCurrentPopup)
            {
                UIManager.instance.HideLastPopup();
            }
            NativeReviewRequest.RequestReview();
            GameState.Instance.RatedGame = true;
            GameStateManager.Save();
            return true;
        }
    }
}
