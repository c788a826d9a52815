/*
 * Builds a lookup of boosters keyed by ID from the inspector array, then gives most of them a
 * requirement check and an apply action in Awake. SelectOfferedBoosters shuffles that array and
 * offers up to three boosters whose requirement passes and whose type and conflict types clash
 * with none already offered. UnwrapGiftBooter drops the first offer and draws one more
 * non-clashing booster into its place. Apply actions change the weapon collections and the two
 * by-ref values passed by the caller, or write directly to Game and GameState. Awake must run
 * before any selection, since selection reads the instance and the delegates it sets.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GameStateNamespace;
using Weapon = GameStateNamespace.GameState.Weapon;

public class Boosters : MonoBehaviour {

	/// <summary>
	/// Upper bound on offered boosters, and the starting capacity of both static lists.
	/// </summary>
	public const int BOOSTERS_TO_OFFER = 3;

	public enum Type {
		Gift = 1, Weapon, AllWeapon, Stack, Blobs, Points, WeaponChance, Difficulty
	}

	public enum ID {
		Gift = 1, DoublePoints = 2, BigGun = 3, Shotgun = 4, Harpoon = 5, Flamer = 6, AllBigGun = 7, AllShotgun = 8, AllHarpoon = 9, AllFlamer = 10, StackPlus1 = 11, StackPlus3 = 12, StackPlus5 = 13, StartPlus1 = 14, StartPlus2 = 15, StartPlus4 = 16, MoreWeapons = 17, StraightToAction = 18, Cannon = 19, AllCannon = 20
	}

	[Serializable]
	public class Booster : IComparable<Booster> {
		public ID id;
		public Type type;
		public string atlas;
		public string image;
		public uint price;
		public Type[] conflicts;
		public Func<bool> requirement;
		public ApplyBoosterDelegate apply;

		public int CompareTo(Booster other) {
			return id.CompareTo(other.id);
		}
	}

	/// <summary>
	/// When a Gift is offered, _SelectOfferedBoosters keeps it at index 0, and UnwrapGiftBooter
	/// removes that index.
	/// </summary>
	[NonSerialized]
	public static List<Booster> offeredBoosters = new List<Booster>(BOOSTERS_TO_OFFER);
	[NonSerialized]
	public static List<Booster> selectedBoosters = new List<Booster>(BOOSTERS_TO_OFFER);
	/// <summary>
	/// Holds the same Booster objects as the boosters array, so delegates set through this
	/// dictionary are the ones _SelectOfferedBoosters calls. A later array entry with a repeated ID
	/// overwrites the earlier one.
	/// </summary>
	public static Dictionary<ID, Booster> boostersConfig = new Dictionary<ID, Booster>();
	public Booster[] boosters;

	/// <summary>
	/// Set in Awake; the static selection code reads its boosters array.
	/// </summary>
	static Boosters instance;
	
	void Awake() {
		instance = this;

		foreach (var booster in boosters) {
			boostersConfig[booster.id] = booster;
		}

		// Has a side effect: it returns true at most once per local day and stamps GiftDate when
		// it does. Requirements run before the conflict check, so the date is stamped whenever the
		// gift comes up in the shuffled order.
		boostersConfig[ID.Gift].requirement = () => {
			if (GameState.LocalToday != GameState.instance.GiftDate) {
				GameState.instance.GiftDate = GameState.LocalToday;
				return true;
			}
			return false;
		};
		// A single-weapon booster is eligible only while its weapon is locked; the all-weapon
		// booster below is eligible only once the weapon is not locked.
		DefineWeaponBooster(boostersConfig[ID.BigGun], Weapon.BigGun);
		DefineWeaponBooster(boostersConfig[ID.Shotgun], Weapon.Shotgun);
		DefineWeaponBooster(boostersConfig[ID.Harpoon], Weapon.Harpoon);
		DefineWeaponBooster(boostersConfig[ID.Flamer], Weapon.Flamer);
		DefineWeaponBooster(boostersConfig[ID.Cannon], Weapon.Cannon);

		DefineAllWeaponBooster(boostersConfig[ID.AllBigGun], Weapon.BigGun);
		DefineAllWeaponBooster(boostersConfig[ID.AllShotgun], Weapon.Shotgun);
		DefineAllWeaponBooster(boostersConfig[ID.AllHarpoon], Weapon.Harpoon);
		DefineAllWeaponBooster(boostersConfig[ID.AllFlamer], Weapon.Flamer);
		DefineAllWeaponBooster(boostersConfig[ID.AllCannon], Weapon.Cannon);

		boostersConfig[ID.DoublePoints].apply = (HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum) => {
			Game.instance.scoreMultiplier = 2f;
		};
		// With 3 blobs, only StackPlus1 qualifies (3 <= 4 but not <= 2). StackPlus5 needs an empty
		// stack.
		boostersConfig[ID.StackPlus1].requirement = () => {
			return GameState.instance.Blobs <= 4;
		};
		boostersConfig[ID.StackPlus3].requirement = () => {
			return GameState.instance.Blobs <= 2;
		};
		boostersConfig[ID.StackPlus5].requirement = () => {
			return GameState.instance.Blobs == 0;
		};
		boostersConfig[ID.StackPlus1].apply = (HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum) => {
			GameState.instance.Blobs += 1;
			BlobsStack.Fill();
		};
		boostersConfig[ID.StackPlus3].apply = (HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum) => {
			GameState.instance.Blobs += 3;
			BlobsStack.Fill();
		};
		boostersConfig[ID.StackPlus5].apply = (HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum) => {
			GameState.instance.Blobs += 5;
			BlobsStack.Fill();
		};
		// These have no requirement, so they are always eligible; they only raise the caller's
		// starting blob count through the ref parameter.
		boostersConfig[ID.StartPlus1].apply = (HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum) => {
			startingBlobsNum++;
		};
		boostersConfig[ID.StartPlus2].apply = (HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum) => {
			startingBlobsNum += 2;
		};
		boostersConfig[ID.StartPlus4].apply = (HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum) => {
			startingBlobsNum += 4;
		};
		// Eligible once any weapon other than None and Gun is not locked.
		boostersConfig[ID.MoreWeapons].requirement = () => {
			foreach (Weapon weapon in Utils.EnumValues<Weapon>()) {
				if (weapon != Weapon.None && weapon != Weapon.Gun && GameState.WeaponStatus[weapon] != GameState.ItemStatus.Locked) {
					return true;
				}
			}
			return false;
		};
		boostersConfig[ID.MoreWeapons].apply = (HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum) => {
			Game.instance.weaponsChanceFactor = 1.5f;
		};
		// Advances difficulty past the first wave without notifying Game, and sets the caller's
		// first shadow timer to 1.5.
		boostersConfig[ID.StraightToAction].apply = (HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum) => {
			DifficultySettings.JumpToAfterWave(1);
			firstShadowTimer = 1.5f;
		};
	}

	public static void ClearSelectedBoosters() {
		selectedBoosters.Clear();
	}

	/// <summary>
	/// Starts a fresh offer with an empty conflict set.
	/// </summary>
	public static void SelectOfferedBoosters() {
		ClearSelectedBoosters();
		offeredBoosters.Clear();
		HashSet<Type> conflicts = new HashSet<Type>();
		_SelectOfferedBoosters(conflicts);
	}

	/// <summary>
	/// The conflict set includes the booster about to be dropped, so the new draw cannot repeat it.
	/// With three offers, removing one leaves two and the draw adds at most one, which is then
	/// moved to the front. If nothing qualifies, the previous last offer moves to the front
	/// instead; with no offers, RemoveAt(0) throws.
	/// </summary>
	public static Booster UnwrapGiftBooter() {
		HashSet<Type> conflicts = new HashSet<Type>();
		foreach (Booster booster in offeredBoosters) {
			conflicts.Add(booster.type);
			conflicts.UnionWith(booster.conflicts);
		}
		offeredBoosters.RemoveAt(0);
		_SelectOfferedBoosters(conflicts);
		Booster unwrapped = offeredBoosters[offeredBoosters.Count-1];
		offeredBoosters.RemoveAt(offeredBoosters.Count-1);
		offeredBoosters.Insert(0, unwrapped);
		return unwrapped;
	}
		
	/// <summary>
	/// Shuffles the shared array in place, then walks it until three are offered or it runs out, so
	/// fewer than three may be offered. Each accepted booster adds its type and conflicts to the
	/// set, which blocks later candidates that clash with it.
	/// </summary>
	private static void _SelectOfferedBoosters(HashSet<Type> conflicts) {
		ZaltarexExtensions.Shuffle(instance.boosters);
		for (int i = 0; i < instance.boosters.Length && offeredBoosters.Count < BOOSTERS_TO_OFFER; ++i) {
			var booster = instance.boosters[i];
			if ((booster.requirement == null || booster.requirement())) {
				if (!conflicts.Contains(booster.type) && !conflicts.Intersect(booster.conflicts).Any()) {
					if (booster.id == ID.Gift && offeredBoosters.Count > 0) {
						offeredBoosters.Insert(0, booster);
					}
					else {
						offeredBoosters.Add(booster);
					}
					conflicts.Add(booster.type);
					conflicts.UnionWith(booster.conflicts);
				}
			}
		}
	}

	/// <summary>
	/// The closures capture weapon, so each booster keeps its own weapon.
	/// </summary>
	private static void DefineWeaponBooster(Booster boosterConfig, Weapon weapon) {
		boosterConfig.requirement = () => GameState.WeaponStatus[weapon] == GameState.ItemStatus.Locked;
		boosterConfig.apply = (HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum) => {
			ApplyWeaponBooster(weapon, availableWeapons, weapons);
		};
	}

	private static void DefineAllWeaponBooster(Booster boosterConfig, Weapon weapon) {
		boosterConfig.requirement = () => GameState.WeaponStatus[weapon] != GameState.ItemStatus.Locked;
		boosterConfig.apply = (HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum) => {
			ApplyAllWeaponBooster(weapon, availableWeapons, weapons);
		};
	}

	private static void ApplyWeaponBooster(Weapon weapon, HashSet<Weapon> availableWeapons, List<Weapon> weapons) {
		availableWeapons.Add(weapon);
		weapons.Add(weapon);
	}

	/// <summary>
	/// Leaves the chosen weapon as the only available one, empties the weapon list, and sets Game's
	/// weaponOverride.
	/// </summary>
	private static void ApplyAllWeaponBooster(Weapon weapon, HashSet<Weapon> availableWeapons, List<Weapon> weapons) {
		availableWeapons.Clear();
		weapons.Clear();
		availableWeapons.Add(weapon);
		Game.instance.weaponOverride = weapon;
	}

	/// <summary>
	/// The caller passes in the collections for the apply action to change, then reads back the two
	/// ref values.
	/// </summary>
	public delegate void ApplyBoosterDelegate(HashSet<Weapon> availableWeapons, List<Weapon> weapons, ref float firstShadowTimer, ref int startingBlobsNum);
}
