/*
 * Stores the balance, total spent and total earned in GameState's unsigned counters. The GameState
 * reads and writes ignore the currency argument, so the game has one balance whatever currency is
 * asked for. Only the per-game balance is kept per currency, in memory. Earning adds to both the
 * balance and the per-game amount, spending from the game takes from both, and plain spending
 * changes only the stored balance. Totals are updated only through their own _Add methods.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltarex;
using Zaltarex.InAppPurchase;

namespace Product
{
	/// <summary>
	/// Keeps the coins in GameState (balance, total earned, total spent); the caller saves. The
	/// balance in the current game is what was earned since the app started and not yet spent
	/// from it.
	/// </summary>
	[CreateAssetMenu(menuName = "Hopeless/Setup/Currency Manager")]
	public class GameCurrencyManager : CurrencyManager
	{
		/// <summary>
		/// Starts empty and is never saved. Example: earn 40 and spend 15 from the current game,
		/// and it holds 25.
		/// </summary>
		private readonly Dictionary<Currency, int> earnedInCurrentGame = new Dictionary<Currency, int>();

		protected override int _GetBalance(Currency currency)
		{
			// Every currency reads Coins, cast from uint to int.
			return (int)GameState.Instance.Coins;
		}

		protected override int _GetBalanceInCurrentGame(Currency currency)
		{
			int earned;
			// A currency never earned yet reports 0.
			return earnedInCurrentGame.TryGetValue(currency, out earned) ? earned : 0;
		}

		protected override bool _SpendAmount(Currency currency, int amountToSpend)
		{
			// The amount is cast to uint before it is subtracted. The method reports true for
			// every amount.
			GameState.Instance.Coins -= (uint)amountToSpend;
			return true;
		}

		protected override bool _SpendAmountFromCurrentGameBalance(Currency currency, int amountToSpend)
		{
			// The per-game amount can go below zero. Example: 10 earned, spend 30, and it becomes
			// -20. The stored balance is then reduced by the same 30.
			earnedInCurrentGame[currency] = _GetBalanceInCurrentGame(currency) - amountToSpend;
			return _SpendAmount(currency, amountToSpend);
		}

		protected override bool _SetBalance(Currency currency, int balance)
		{
			GameState.Instance.Coins = (uint)balance;
			return true;
		}

		protected override bool _EarnAmount(Currency currency, int amountToEarn)
		{
			GameState.Instance.Coins += (uint)amountToEarn;
			// The total earned is not changed here. The caller adds it through _AddTotalEarned.
			earnedInCurrentGame[currency] = _GetBalanceInCurrentGame(currency) + amountToEarn;
			return true;
		}

		protected override int _GetTotalSpent(Currency currency)
		{
			return (int)GameState.Instance.TotalCoinsSpent;
		}

		protected override void _AddTotalSpent(Currency currency, int amount)
		{
			GameState.Instance.TotalCoinsSpent += (uint)amount;
		}

		protected override int _GetTotalEarned(Currency currency)
		{
			return (int)GameState.Instance.TotalCoinsEarned;
		}

		protected override void _AddTotalEarned(Currency currency, int amount)
		{
			GameState.Instance.TotalCoinsEarned += (uint)amount;
		}
	}
}
