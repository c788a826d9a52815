using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Zaltarex {

	/// <summary>
	/// The player's saved state. GameStateManager.Load fills Instance and GameStateManager.Save
	/// writes it. The stored values are declared in GameStateData; GameState adds the nested
	/// types and the static spellings. `instance` is typed as GameStateData so that
	/// `GameState.instance.Games` and the static `GameState.Games` read the same stored value
	/// (one class cannot hold a static and an instance member of the same name).
	/// </summary>
	public class GameState : GameStateData {

		public enum Piracy {
			Unchecked,
			NotPirate,
			Pirate
		}

		public enum ItemStatus {
			Locked,
			Unequipped,
			Equipped
		}

		public enum Weapon {
			None,
			Gun,
			Shotgun,
			Cannon,
			BigGun,
			Harpoon,
			Flamer
		}

		public enum Customization {
			Blood
		}

		public enum GameMode {
			None,
			Normal,
			Tutorial,
			Survival,
			Parasite
		}

		public enum GameModeState {
			Locked,
			Unlocked
		}

		public enum Gender {
			Unknown,
			Male,
			Female
		}

		/// <summary>Where the notifications permission request was made; each is asked once.</summary>
		public enum NotificationsRequestPlacement {
			None,
			DailyGift,
			CoinsGift,
			GameOver,
			Settings
		}

		/// <summary>
		/// Levels of shop engagement, lowest first. Numbers, not an enum, because callers compare
		/// ShopEngagement with plain ints too (SupersonicAdsProvider: `>= 10` means a buyer).
		/// </summary>
		public static class ShopEngagementType {
			public const int Stranger = 0;
			public const int Visitor = 1;
			public const int Sharer = 2;
			public const int Buyer = 10;
		}

		/// <summary>Null until GameStateManager.Load has run.</summary>
		public static GameState Instance { get; internal set; }

		public static GameStateData instance {
			get { return Instance; }
		}

		public static bool IsInitialized {
			get { return Instance != null; }
		}

		public static new int Games {
			get { return ((GameStateData)Instance).Games; }
			set { ((GameStateData)Instance).Games = value; }
		}

		public static new Dictionary<GameMode, GameModeState> GameModes {
			get { return ((GameStateData)Instance).GameModes; }
		}

		public static new Dictionary<GameMode, int> TimesShownTutorial {
			get { return ((GameStateData)Instance).TimesShownTutorial; }
		}

		public static new Dictionary<Weapon, ItemStatus> WeaponStatus {
			get { return ((GameStateData)Instance).WeaponStatus; }
		}

		public static new Dictionary<Customization, ItemStatus> CustomizationStatus {
			get { return ((GameStateData)Instance).CustomizationStatus; }
		}

		public static new Dictionary<string, int> RvsWatchedPerItem {
			get { return ((GameStateData)Instance).RvsWatchedPerItem; }
		}
	}

	/// <summary>
	/// The stored values of GameState (see there). A new state starts with these initial values;
	/// a loaded one keeps them for anything its file does not hold.
	/// </summary>
	public class GameStateData {

		// Visits and dates, kept by GameStateManager.Load.
		public int Visits;
		public bool FirstVisitToday;
		public uint ConsecutiveDailyVisits;
		/// <summary>Local date of the last boot.</summary>
		public DateTime LastVisitDate;
		/// <summary>Bundle version of the last boot.</summary>
		public string BundleVersion;
		/// <summary>True on a boot whose bundle version differs from the last one (also the first boot).</summary>
		[JsonIgnore]
		public bool NewVersion;
		/// <summary>Unix time in seconds (UTC) of the first boot.</summary>
		public long InstallTime;
		public string Udid;
		public string UserId;

		// Anti-piracy.
		public GameState.Piracy IsPirate = GameState.Piracy.Unchecked;
		public bool Ganav;

		// Coins, items and modes.
		public uint Coins;
		public uint TotalCoinsEarned;
		public bool DoubleCoins;
		public List<string> UnlockedItems = new List<string>();
		public string EquippedGun;
		public GameState.Weapon LastWeaponBought = GameState.Weapon.None;
		public GameState.GameMode LastGameMode = GameState.GameMode.None;
		public Dictionary<GameState.GameMode, GameState.GameModeState> GameModes = new Dictionary<GameState.GameMode, GameState.GameModeState> {
			{ GameState.GameMode.None, GameState.GameModeState.Locked },
			{ GameState.GameMode.Normal, GameState.GameModeState.Unlocked },
			{ GameState.GameMode.Tutorial, GameState.GameModeState.Unlocked },
			{ GameState.GameMode.Survival, GameState.GameModeState.Locked },
			{ GameState.GameMode.Parasite, GameState.GameModeState.Locked }
		};
		public Dictionary<GameState.GameMode, int> TimesShownTutorial = new Dictionary<GameState.GameMode, int> {
			{ GameState.GameMode.None, 0 },
			{ GameState.GameMode.Normal, 0 },
			{ GameState.GameMode.Tutorial, 0 },
			{ GameState.GameMode.Survival, 0 },
			{ GameState.GameMode.Parasite, 0 }
		};
		public Dictionary<GameState.Weapon, GameState.ItemStatus> WeaponStatus = new Dictionary<GameState.Weapon, GameState.ItemStatus> {
			{ GameState.Weapon.None, GameState.ItemStatus.Locked },
			{ GameState.Weapon.Gun, GameState.ItemStatus.Equipped },
			{ GameState.Weapon.Shotgun, GameState.ItemStatus.Locked },
			{ GameState.Weapon.Cannon, GameState.ItemStatus.Locked },
			{ GameState.Weapon.BigGun, GameState.ItemStatus.Locked },
			{ GameState.Weapon.Harpoon, GameState.ItemStatus.Locked },
			{ GameState.Weapon.Flamer, GameState.ItemStatus.Locked }
		};
		public Dictionary<GameState.Customization, GameState.ItemStatus> CustomizationStatus = new Dictionary<GameState.Customization, GameState.ItemStatus> {
			{ GameState.Customization.Blood, GameState.ItemStatus.Locked }
		};
		public Dictionary<string, int> RvsWatchedPerItem = new Dictionary<string, int>();
		public bool IsNoAdsOwned;
		public bool IsFreeContinueOwned;
		public int StarterPackTimeout;
		public uint TotalCoinsSpent;
		/// <summary>End times of the TimeoutInState timers by key.</summary>
		public Dictionary<string, double> Timeouts = new Dictionary<string, double>();
		/// <summary>ShopEngagementType level.</summary>
		public int ShopEngagement = GameState.ShopEngagementType.Stranger;

		// Runs and stats.
		public int Games;
		public uint MaxStage;
		public uint MaxEntitiesHandled;
		public uint Blobs;
		public uint BlobsAdded;
		public uint BlobsShot;
		public uint BlobsSuicide;
		public uint BlobsTaken;
		public uint MonstersShot;
		public uint Xp;
		public uint XpLevel;
		public float XpProgress;

		// Popups, social and notifications.
		public uint LastGameHavingFunShown;
		public bool RatedGame;
		public bool SentFeedback;
		public bool OpenedFacebook;
		public bool LoggedInToFacebook;
		public bool GiveRewardToFacebookLogin;
		/// <summary>Tutorial hints the player has seen, by tutorial id.</summary>
		public List<string> ShownTutorials = new List<string>();
		/// <summary>Notifications stay off until the player allows them from the permission request.</summary>
		public bool IsNotificationsDisabled = true;
		public List<GameState.NotificationsRequestPlacement> NotificationsPermissionRequests = new List<GameState.NotificationsRequestPlacement>();
		/// <summary>Ids of the comics that have started playing.</summary>
		public List<string> ShownComics = new List<string>();

		// Remote config.
		public string SavedJsonConfig;
		public string TestId;
		public uint MessageId;
	}
}
