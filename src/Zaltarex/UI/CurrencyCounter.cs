/*
 * Supplies CounterText with the current CurrencyManager balance of the configured currency as its
 * target value.
 */
using Zaltarex.InAppPurchase;
using UnityEngine;

namespace Zaltarex.UI
{
    public class CurrencyCounter : CounterText
    {
        public Currency currency;

        protected override int GetTarget()
        {
            return CurrencyManager.GetBalance(currency);
        }
    }
}
