/*
 * Keeps Game Center settings in a ScriptableSingleton asset and raises the static OnLoggedIn
 * event, both after a successful login callback and on demand. As written, it reports no logged-in
 * user and ignores achievement and score calls.
 */
using System;
using Zaltarex.Engagement;
using Zaltarex.Reporting;
using UnityEngine;

namespace Zaltarex.Social
{
	[CreateAssetMenu(menuName = "Social/Game Center Controller", fileName = "GameCenterController")]
	public class GameCenterController : ScriptableSingleton<GameCenterController>
	{
		public static event Action OnLoggedIn;

		/// <summary>
		/// Always show banners, even in-game. Can be disabled externally through script.
		/// </summary>
		public bool showBanners = true;

		public bool IsLoggedIn
		{
			get { return false; }
		}

		public string UserId
		{
			get { return null; }
		}

		public string UserName
		{
			get { return null; }
		}

		public void UnlockAchievement(string achievementId)
		{
		}

		public void RevealAchievement(string achievementId)
		{
		}

		public void SetAchievementProgress(string achievementId, float progress)
		{
		}

		public void PostScore(uint score, string leaderboardId = null)
		{
		}

		/// <summary>
		/// Raises OnLoggedIn without checking IsLoggedIn, so late subscribers can be notified
		/// again.
		/// </summary>
		public static void RepostLoggedInEvent()
		{
			if (OnLoggedIn != null)
			{
				OnLoggedIn();
			}
		}

		/// <summary>
		/// A failed login raises nothing; a success is reported to BI and remote communication
		/// before listeners run.
		/// </summary>
		private void LoginCallback(bool success)
		{
			if (success)
			{
				BI.Event("GCLogin");
				RemoteCommunicationManager.SendEvent("GameCenter", "Login");

				if (OnLoggedIn != null)
				{
					OnLoggedIn();
				}
			}
		}
	}
}
