/*
 * Base for components that react when the RewardedVideoButton on the same object reports a
 * successfully finished video. Awake hooks the button's event, and Start records the name of the
 * enclosing ZaltarexMenu as the popup to close. On finish it may close that popup, then runs the
 * subclass's OnVideoFinished, may start a ShowEveryXSecondsUI timer, may hide itself, and raises a
 * static event with the placement. SendRVEvent reports a placement to BI, Crashlytics and Answers.
 */
using System;
using System.Collections.Generic;
using Fabric.Answers;
using Fabric.Crashlytics;
using Product.Advertising;
using Zaltarex.Reporting;
using Zaltarex.UI;
using Zaltarex.Utils;
using UnityEngine;

namespace Zaltarex.Advertising.UI
{
	/// <summary>
	/// Generic class for all callbacks from a rewarded video button, lets you
	/// also dismiss the popup on finish.
	/// </summary>
	[RequireComponent(typeof(RewardedVideoButton))]
	public abstract class RVCallbackButtonBase : DrawableBase {

		public bool oneTimeUse;
		public bool dismissPopupOnFinish;
		public bool startTimerOnVideoShown;

		private ShowEveryXSecondsUI showEveryXSecondsUI;
		
		protected RewardedVideoButton rvButton;
		private string popup;
		public static event Action<string> OnRewardedVideoFinished;
		
		protected abstract void OnVideoFinished();

		protected override void Awake() {
			base.Awake();
			
			showEveryXSecondsUI = GetComponent<ShowEveryXSecondsUI>();
			rvButton = GetComponent<RewardedVideoButton>();
			rvButton.RewardedVideoFinishedSuccessfully += _OnVideoFinished;
		}

		protected void Start() {
			ZaltarexMenu parent = GetComponentInParent<ZaltarexMenu>();
			if (parent != null) {
				popup = parent.name;
			}
		}

		private void _OnVideoFinished() {
			if (dismissPopupOnFinish) {
				// When popup names no menu, the last popup is hidden instead of a named one.
				if (UIManager.IsNoneMenu(popup)) {
					UIManager.instance.HideLastPopup();
				} else {
					UIManager.instance.HidePopup(popup);
				}
			}

			// The subclass callback runs after the popup is dismissed and before the one-time
			// hide.
			OnVideoFinished();
			
			if (startTimerOnVideoShown && showEveryXSecondsUI != null) {
				showEveryXSecondsUI.StartTimer();
			}
			
			if (oneTimeUse) {
				Hide();
				if (showEveryXSecondsUI != null) {
					showEveryXSecondsUI.OverridePersist();
				}
			}
			
			if (OnRewardedVideoFinished != null) {
				// The event is static, so every subscriber hears finishes from every instance.
				OnRewardedVideoFinished(rvButton.Placement);
			}
		}

		protected void SendEvent(Dictionary<string, object> data = null)
		{
			SendRVEvent(rvButton.Placement, data);
		}

		/// <summary>
		/// Sends the RewardedVideo event
		/// </summary>
		/// <param name="placement">Placement.</param>
		/// <param name="data">Data.</param>
		public static void SendRVEvent(string placement, Dictionary<string, object> data = null)
		{
			if (data == null) {
				// A caller-supplied dictionary is written into directly, so its item key is
				// overwritten.
				data = BI.GetDataObject();
			}
			data["item"] = placement.Clamp(50);
			BI.Event("RewardedVideo", data);

			// Placement is appended with no separator.
			Crashlytics.Log("RewardedVideo" + placement);
			Answers.LogCustom("RewardedVideo", new Dictionary<string, object> {
				{"Placement", placement}
			});
		}
	}
}
