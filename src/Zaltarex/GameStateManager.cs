using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Zaltarex {

	/// <summary>
	/// Keeps GameState in one JSON file under Application.persistentDataPath.
	/// </summary>
	public static class GameStateManager {

		private const string FILE_NAME = "GameState.json";

		private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

		public static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}

		/// <summary>
		/// Reads the saved state, or starts a new one when there is no file, counts this boot as a
		/// visit and saves.
		/// </summary>
		public static void Load() {
			GameState state = null;
			if (File.Exists(FilePath)) {
				state = JsonSerializer.Deserialize<GameState>(File.ReadAllText(FilePath), jsonOptions);
			}
			if (state == null) {
				state = new GameState();
				state.Udid = SystemInfo.deviceUniqueIdentifier;
				state.UserId = state.Udid;
				state.InstallTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			}

			CountVisit(state, DateTime.Now.Date);

			state.NewVersion = state.BundleVersion != CurrentBundleVersion.version;
			state.BundleVersion = CurrentBundleVersion.version;

			GameState.Instance = state;
			Save();
		}

		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(GameState.Instance, jsonOptions));
		}

		/// <summary>
		/// Visits counts boots, the first being 1. The first boot of a day makes FirstVisitToday
		/// true (the daily reward clears it); a boot on the day after the last one extends the daily
		/// streak, a longer gap starts it again at 1, and another boot on the same day changes
		/// neither.
		/// </summary>
		private static void CountVisit(GameState state, DateTime today) {
			state.Visits++;
			var daysSinceLastVisit = (today - state.LastVisitDate.Date).TotalDays;
			if (state.Visits == 1 || daysSinceLastVisit > 1) {
				state.ConsecutiveDailyVisits = 1;
				state.FirstVisitToday = true;
			} else if (daysSinceLastVisit == 1) {
				state.ConsecutiveDailyVisits++;
				state.FirstVisitToday = true;
			}
			state.LastVisitDate = today;
		}
	}
}
