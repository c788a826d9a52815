/*
 * Turns a drawable UI element into a button that plays a rewarded video for its placement and
 * raises RewardedVideoFinishedSuccessfully when the ad reports completion. A click through the
 * ButtonClickOrderHandler starts the video and subscribes to the ad skip and finish events. A skip
 * opens a one-second window in which a late finish still counts. After that window the button
 * rechecks whether it should be drawn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex.Social;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex.Advertising.UI
{
	public class RewardedVideoButton : DrawableBase
	{
		const string NO_RV_MESSAGE_ID   = "RVNotAvailable";
		const string NO_RV_MESSAGE_TEXT = "Sorry,\\nno video available at this time";

		/// <summary>
		/// If this is left unassigned, Awake takes the handler from this GameObject, so one must
		/// exist there.
		/// </summary>
		[TooltipAttribute("Can be left blank if attached to a component with a ButtonClickOrderHandler script")]
		[SerializeField]
		ButtonClickOrderHandler externalClickHandler;

		[SerializeField]
		int clickExecutionOrder = 5;

		[SerializeField]
		GameObject loadingIndicator;

		[EnumBasedString(typeof(AdsConfig.RewardedVideoPlacement))]
		[SerializeField]
		string placement;

		public event Action RewardedVideoFinishedSuccessfully;

		public string Placement
		{
			get { return placement; }
			set { placement = value; }
		}

		/// <summary>
		/// Holds the pending post-skip wait and is null when no wait runs.
		/// </summary>
		Coroutine skippedCoroutine;

		protected override void Awake()
		{
			base.Awake();

			if (externalClickHandler == null)
			{
				externalClickHandler = GetComponent<ButtonClickOrderHandler>();
			}
			externalClickHandler.RegisterClickCallback(ShowRewardedVideo, clickExecutionOrder);
		}

		protected void OnDisable()
		{
			Ads.OnRewardedVideoSkippedEvent -= OnRewardedVideoSkipped;
			StopWaitingForRewardedVideoFinished();
		}

		public override bool ShouldDraw()
		{
			// The button is hidden when no placement is set or no video is ready for it.
			return base.ShouldDraw() && !string.IsNullOrEmpty(placement) && Ads.CanShowRewardedVideo(placement);
		}

		public override bool OnDraw()
		{
			if (!base.OnDraw())
			{
				return false;
			}

			if (loadingIndicator != null)
			{
				loadingIndicator.SetActive(false);
			}
			return true;
		}

		void ShowRewardedVideo()
		{
			// Availability can change between drawing and clicking, so it is checked again here.
			if (!Ads.CanShowRewardedVideo(placement))
			{
				Hide();
				UIManager.instance.ShowInfoLocalized(NO_RV_MESSAGE_TEXT, NO_RV_MESSAGE_ID, true, false, null, "OK");
				return;
			}

			// Removing each handler before adding it keeps a single subscription even on repeated
			// clicks.
			Ads.OnRewardedVideoSkippedEvent -= OnRewardedVideoSkipped;
			Ads.OnRewardedVideoFinishedEvent -= OnRewardedVideoFinished;
			Ads.OnRewardedVideoSkippedEvent += OnRewardedVideoSkipped;
			Ads.OnRewardedVideoFinishedEvent += OnRewardedVideoFinished;

			UIManager.instance.DisableInput(true);

			// Input comes back after two real seconds whatever the ad outcome, since this delay is
			// never cancelled.
			CoroutineUtils.DelayRealSeconds(UIManager.instance, () => UIManager.instance.EnableInput(true), 2f);

			if (loadingIndicator != null)
			{
				loadingIndicator.SetActive(true);
			}

			Ads.ShowRewardedVideo(placement);
		}

		void OnRewardedVideoSkipped()
		{
			Ads.OnRewardedVideoSkippedEvent -= OnRewardedVideoSkipped;
			// The finish handler stays subscribed, so a finish within the next second still pays
			// the reward.
			WaitForRewardedVideoFinished();

			if (loadingIndicator != null)
			{
				loadingIndicator.SetActive(false);
			}
		}

		void OnRewardedVideoFinished()
		{
			Ads.OnRewardedVideoSkippedEvent -= OnRewardedVideoSkipped;
			StopWaitingForRewardedVideoFinished();

			if (loadingIndicator != null)
			{
				loadingIndicator.SetActive(false);
			}

			CheckShouldDrawAgain();

			if (RewardedVideoFinishedSuccessfully != null)
			{
				RewardedVideoFinishedSuccessfully();
			}

			FacebookController.LogEvent("rv", 1f, null);
		}

		void WaitForRewardedVideoFinished()
		{
			UIManager.instance.DisableInput(false);
			skippedCoroutine = CoroutineUtils.DelayRealSeconds(UIManager.instance,
				()=>
				{
					StopWaitingForRewardedVideoFinished();
					CheckShouldDrawAgain();
				}
			, 1.0f);
		}

		void StopWaitingForRewardedVideoFinished()
		{
			Ads.OnRewardedVideoFinishedEvent -= OnRewardedVideoFinished;
			// Input is re-enabled only when a wait was pending, matching DisableInput(false) once.
			if (skippedCoroutine != null)
			{
				UIManager.instance.StopCoroutine(skippedCoroutine);
				UIManager.instance.EnableInput(false);
				skippedCoroutine = null;
			}
		}
	}
}
