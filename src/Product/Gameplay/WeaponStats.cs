/*
 * Classifies weapons by three yes/no traits through fixed enum checks; Cannon is the only weapon
 * in both the spread-shot and multiple-kill sets.
 */
using UnityEngine;
using Zaltarex;

namespace Product.Gameplay
{
	public static class WeaponStats
	{
		public static bool HasSpreadShot(GameState.Weapon weapon)
		{
			return weapon == GameState.Weapon.BigGun ||
				weapon == GameState.Weapon.Shotgun ||
				weapon == GameState.Weapon.Cannon;
		}

		public static bool HasMultipleKills(GameState.Weapon weapon)
		{
			return weapon == GameState.Weapon.Harpoon ||
				weapon == GameState.Weapon.Flamer ||
				weapon == GameState.Weapon.Cannon;
		}

		public static bool HasInstantKill(GameState.Weapon weapon)
		{
			// Instant kill uses the same weapon set as multiple kills: Harpoon, Flamer and Cannon.
			return HasMultipleKills(weapon);
		}
	}
}
