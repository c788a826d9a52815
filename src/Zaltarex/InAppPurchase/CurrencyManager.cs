/*
 * Keeps per-currency balances behind an abstract storage layer: subclasses implement the
 * underscored primitives, while the static methods check arguments, apply multipliers, keep totals
 * and fire balance events. OnGameAwake turns the serialized config arrays into lookup
 * dictionaries. OnGameLateAwake must run after it, because it reads monitoredCurrencies to cap
 * balances and seed a randomized change log for each monitored currency; it then replays credits
 * queued before the instance existed and sends a Balance event. Each logged spend, earn or set on
 * a monitored currency is first checked against that log, and a balance outside the logged range
 * sets GameState.Instance.Ganav, after which EarnAmount drops credits. Init and Reconfigure both
 * reapply initial balances.
 */
using System;
using System.Collections.Generic;
using Zaltarex.Config;
using Zaltarex.Reporting;
using Zaltarex.UI;
using Zaltarex.Utils;
using UnityEngine;


namespace Zaltarex.InAppPurchase
{
    /// <summary>
    /// The static wrappers other than EarnAmount dereference Instance directly, so they need the
    /// singleton to exist; EarnAmount instead queues credits while Instance is null.
    /// </summary>
    public abstract class CurrencyManager : ScriptableSingleton<CurrencyManager>, IConfigurable
    {

        /// <summary>
        /// A credit queued by EarnAmount while Instance is null; amount is stored before any
        /// multiplier, and withMultiplier tells OnGameLateAwake whether to apply one on replay.
        /// </summary>
        public struct CreditRecord
        {
            public Currency currency;
            public int amount;
            public bool withMultiplier;
        }
        
        [Serializable]
        public struct InsufficientFundsPopupConfig
        {
            public Currency currency;
            [EnumBasedString(typeof(Menu))]
            public string insufficientFundsMenu;
        }


        [Serializable]
        public struct CurrencyMultiplierConfig
        {
            public Currency currency;
            public ConfigurableFloat currencyMultiplier;
        }

        [Serializable]
        public struct InitialValueConfig
        {
            public Currency currency;
            public ConfigurableInt initialBalance;
        }


        [Serializable]
        public struct CurrencyIconConfig
        {
            public Currency currency;
            public Sprite icon;
        }


        [Serializable]
        public struct MonitoredCurrency
        {
            public Currency currency;
            /// <summary>
            /// The cap is checked once, in OnGameLateAwake; zero or a negative value disables the
            /// cap, but the currency still gets a change log.
            /// </summary>
            public int maxValue;
        }


        /// <summary>
        /// Raised after each successful spend, earn or set, with the balance read back from storage
        /// (SetBalance passes the value it set).
        /// </summary>
        public static event Action<Currency, int> OnBalanceChanged;

        /// <summary>
        /// Raised by both spend methods, and by SetBalance when the new balance is lower than the
        /// old one.
        /// </summary>
        public static event Action<Currency> OnBalanceDecreased;
        
        /// <summary>
        /// Raised by EarnAmount, and by SetBalance when the new balance is equal or higher, so
        /// setting the same value counts as an increase.
        /// </summary>
        public static event Action<Currency> OnBalanceIncreased;

        // For events that can occur before CurrencyManager.Instance is available, mostly for SimpleAward profile/home
        // loading, but serves as a safety valve for any other early award events we're not catching
        private static List<CreditRecord> preInitCredits = new List<CreditRecord>();

        [SerializeField]
        private InsufficientFundsPopupConfig[] _insufficientFundsPopups;
        [SerializeField]
        private CurrencyMultiplierConfig[] _currencyMultipliers;
        [SerializeField]
        private InitialValueConfig[] initialValues;
        [SerializeField]
        private CurrencyIconConfig[] _currencyIcons;
        [SerializeField]
        private MonitoredCurrency[] _monitoredCurrencies;


        /// <summary>
        /// Number of random entries fabricated per monitored currency at startup, and the number
        /// kept after the log is compacted.
        /// </summary>
        protected const int MIN_LOG_SIZE = 5;
        /// <summary>
        /// Once a log holds this many entries, RecordCurrencyChange compacts it back to
        /// MIN_LOG_SIZE before appending.
        /// </summary>
        protected const int MAX_LOG_SIZE = 20;
        /// <summary>
        /// Each logged entry differs from the real change by a random offset of up to this size, so
        /// validation widens the allowed range by this much per entry on each side.
        /// </summary>
        protected const int MAX_LOG_ENTRY_JITTER = 20;

        /// <summary>
        /// Storage primitives; the bool results report whether a change was applied, and the static
        /// wrappers update totals and fire events only on true.
        /// </summary>
        protected abstract int _GetBalance(Currency currency);
        protected abstract int _GetBalanceInCurrentGame(Currency currency);
        protected abstract bool _SpendAmount(Currency currency, int amountToSpend);
        protected abstract bool _SpendAmountFromCurrentGameBalance(Currency currency, int amountToSpend);
        protected abstract bool _SetBalance(Currency currency, int balance);
        protected abstract bool _EarnAmount(Currency currency, int amountToEarn);
        /// <summary>
        /// SetInitialBalances treats a result of -1 from either total the same as a positive total
        /// and skips that currency.
        /// </summary>
        protected abstract int _GetTotalSpent(Currency currency);
        protected abstract void _AddTotalSpent(Currency currency, int amount);
        protected abstract int _GetTotalEarned(Currency currency);
        protected abstract void _AddTotalEarned(Currency currency, int amount);

        /// <summary>
        /// Filled by OnGameAwake from the serialized arrays; when a currency appears twice in an
        /// array, the later entry wins.
        /// </summary>
        protected readonly Dictionary<Currency, string> insufficientFundsPopup = new Dictionary<Currency, string>();
        public readonly Dictionary<Currency, ConfigurableFloat> currencyMultipliers = new Dictionary<Currency, ConfigurableFloat>();
        public readonly Dictionary<Currency, Sprite> currencyIcons = new Dictionary<Currency, Sprite>();
        /// <summary>
        /// Only currencies with an entry here get a change log and validation.
        /// </summary>
        public readonly Dictionary<Currency, int> monitoredCurrencies = new Dictionary<Currency, int>(); // max allowed value
        public float MIN_CURRENCY_MULTIPLIER = .2f;
        public float MAX_CURRENCY_MULTIPLIER = 2f;

        /// <summary>
        /// Base value per monitored currency, chosen so that base plus the sum of logged entries
        /// tracks the current balance.
        /// </summary>
        private Dictionary<Currency, int> logBalances = new Dictionary<Currency, int>();
        /// <summary>
        /// Logged changes with jitter; compaction keeps each list between MIN_LOG_SIZE and
        /// MAX_LOG_SIZE entries.
        /// </summary>
        private Dictionary<Currency, List<int>> changeLog = new Dictionary<Currency, List<int>>();


        protected CurrencyManager()
        {
        }


        public override void OnGameAwake()
        {
            base.OnGameAwake();


            foreach (InsufficientFundsPopupConfig insufficientFunds in _insufficientFundsPopups)
            {
                insufficientFundsPopup[insufficientFunds.currency] = insufficientFunds.insufficientFundsMenu;
            }

            foreach (CurrencyMultiplierConfig multiplier in _currencyMultipliers)
            {
                currencyMultipliers[multiplier.currency] = multiplier.currencyMultiplier;
            }

            foreach (CurrencyIconConfig icon in _currencyIcons)
            {
                currencyIcons[icon.currency] = icon.icon;
            }
            
            foreach (MonitoredCurrency currency in _monitoredCurrencies)
            {
                monitoredCurrencies[currency.currency] = currency.maxValue;
            }
        }


        public override void OnGameLateAwake()
        {
            base.OnGameLateAwake();

            
            // Unmonitored currencies skip all of this, so they are never capped, zeroed or
            // validated.
            foreach (Currency currency in EnumUtils.EnumValues<Currency>())
            {
                if (!monitoredCurrencies.ContainsKey(currency))
                {
                    continue;
                }
                int balance = GetBalance(currency);
                int max = monitoredCurrencies[currency];
                
                // A cap of zero or less never triggers; above a positive cap, the flag is set and
                // an error event is sent with the offending balance.
                if (max > 0 && balance > max)
                {
                    GameState.Instance.Ganav = true;
                    var data = BI.GetDataObject();
                    data["error"] = ("Tweaked initial " + currency);
                    data["coins"] = balance;
                    BI.Event("ERRORCurrencyLog", data);
                }
                
                // Checked for every monitored currency, so once the flag is set, earlier or just
                // above, this and each later monitored currency is zeroed through _SetBalance
                // directly, which bypasses the log, totals and events.
                if (GameState.Instance.Ganav)          // Special adjustment for Ganav
                {
                    balance = 0;
                    _SetBalance(currency, 0);
                }
                
                // An artificial change log (of expected sanctioned balance modifications) is fabricated
                // for each currency (initially)
                List<int> log = new List<int>(MAX_LOG_SIZE);
                // Subtracting each random entry keeps base plus entries equal to the balance: with
                // balance 500 and entries summing to 1200, the stored base is -700.
                for (int i = 0; i < MIN_LOG_SIZE; ++i)
                {
                    int entry = UnityEngine.Random.Range(-10000, 10000);
                    balance -= entry;
                    log.Add(entry);
                }
                changeLog[currency] = log;
                logBalances[currency] = balance;
            }


            // The queue is nulled after replay, so queued credits are replayed at most once.
            if (preInitCredits != null)
            {
                foreach (CreditRecord preInitCredit in preInitCredits)
                {
                    int amount = preInitCredit.withMultiplier ? GetAmountWithMultiplier(preInitCredit.currency, preInitCredit.amount) : preInitCredit.amount;
                    if (!(RecordCurrencyChange(preInitCredit.currency, amount)))
                    {
                        // Ganav flagged since RecordCurrencyChange performs an internal validity check
                        // Clear queue and terminate.
                        preInitCredits = null;
                        return;
                    }
                    // The multiplier could not be read when the credit was queued, so it is applied
                    // here; totals and events are not updated for replayed credits.
                    _EarnAmount(preInitCredit.currency, amount);
                }
                preInitCredits = null;
            }

            Dictionary<string, object> balanceData = BI.GetDataObject();
            Currency[] values = EnumUtils.EnumValues<Currency>();
            // At most the first four currency values are reported, matching the four fixed field
            // names in GetBIFieldForCurrencyIndex.
            for (int i = 0; i < Mathf.Min(4, values.Length); i++)
            {
                AddBalanceToEventData(balanceData, i, values[i]);
            }

            BI.Event("Balance", balanceData);
            
            RemoteConfigManager.Register(this);
        }


        /// <summary>
        /// Overridable so subclasses can change which key and value each currency writes into the
        /// Balance event.
        /// </summary>
        protected virtual void AddBalanceToEventData(Dictionary<string, object> data, int currencyIndex, Currency currency)
        {
            string biField = GetBIFieldForCurrencyIndex(currencyIndex);
            data[biField] = GetBalance(currency);
        }


        /// <summary>
        /// The config dictionary is ignored; Init and Reconfigure only reapply initial balances.
        /// </summary>
        public void Init(Dictionary<string, object> config)
        {
            SetInitialBalances();
        }


        public void Reconfigure(Dictionary<string, object> config)
        {
            Init(config);
        }


        public string GetBIFieldForCurrency(Currency currency)
        {
            return GetBIFieldForCurrencyIndex((int) currency);
        }


        /// <summary>
        /// Indexes 0 to 3 map to fixed names and any other index falls back to coins, so further
        /// currencies would share the coins field.
        /// </summary>
        protected virtual string GetBIFieldForCurrencyIndex(int currencyIndex)
        {
            switch (currencyIndex)
            {
                case 0: return "coins";
                case 1: return "gems";
                case 2: return "energy";
                case 3: return "xp";
                default: return "coins";
            }
        }
        
        public static int GetBalance(Currency currency)
        {
            return Instance._GetBalance(currency);
        }


        /// <summary>
        /// An equal balance counts as enough; this only reads the balance and logs nothing.
        /// </summary>
        public static bool HasEnough(Currency currency, int amount)
        {
            return Instance._GetBalance(currency) >= amount;
        }

        public static int GetBalanceInCurrentGame(Currency currency)
        {
            return Instance._GetBalanceInCurrentGame(currency);
        }


        public static int GetTotalSpent(Currency currency)
        {
            return Instance._GetTotalSpent(currency);
        }

        public static int GetTotalEarned(Currency currency)
        {
            return Instance._GetTotalEarned(currency);
        }



        /// <summary>
        /// Rebuilds the allowed range from the base plus each entry widened by the jitter. With
        /// base 100 and entries 30 and -10, min is 100+10-30=80 and max is 100+50+10=160, so a
        /// balance of 120 passes and 200 fails. Unmonitored currencies always pass.
        /// </summary>
        private bool ValidateCurrencyBalance(Currency currency)
        {
            if (!(logBalances.ContainsKey(currency)))
            {
                return true;
            }
            int balance = GetBalance(currency);
            int min = logBalances[currency];
            int max = min;
            
            List<int> log = changeLog[currency];
            foreach (int change in log)
            {
                min += change - MAX_LOG_ENTRY_JITTER;
                max += change + MAX_LOG_ENTRY_JITTER;
            }
            bool valid = (min <= balance) && (balance <= max);
            // On failure, an error event carries the range midpoint as needed, Ganav is set and
            // ShopEngagement becomes Stranger; callers then abandon their change.
            if (!valid)
            {
                Dictionary<string, object> data = BI.GetDataObject();
                data["error"] = ("Tweaked " + currency);
                data["coins"] = balance;
                data["needed"] = (min + max) / 2;
                BI.Event("ERRORCurrencyLog", data);
                GameState.Instance.Ganav = true;
                GameState.Instance.ShopEngagement = GameState.ShopEngagementType.Stranger;
            }
            return valid;
        }


        /// <summary>
        /// Checks the balance as it stands before the change, then appends the change with jitter.
        /// It does not apply the change, so callers still call the storage primitive afterwards.
        /// </summary>
        private bool RecordCurrencyChange(Currency currency, int change)
        {
            if (!(logBalances.ContainsKey(currency)))
            {
                return true;
            }
            if (!(ValidateCurrencyBalance(currency)))
            {
                return false;
            }
            
            List<int> log = changeLog[currency];
            // With 20 entries, entries 15 to 19 move to slots 0 to 4 and the rest are removed. The
            // base is rebuilt as the current balance minus those five, so the range restarts at
            // plus or minus 100 around the real balance.
            if (log.Count >= MAX_LOG_SIZE)  // Sync up
            {
                int balance = GetBalance(currency);
                int logSize = log.Count;
                for (int i = 0; i < MIN_LOG_SIZE; ++i)  // Move the last MIN_LOG_SIZE entries to the front
                {
                    log[i] = log[i + logSize - MIN_LOG_SIZE];
                    balance -= log[i];
                }
                log.RemoveRange(MIN_LOG_SIZE, logSize - MIN_LOG_SIZE);
                logBalances[currency] = balance;
            }
            // Random.Range with int arguments excludes the upper bound, so the jitter runs from
            // -20 to 19.
            log.Add(change + UnityEngine.Random.Range(-MAX_LOG_ENTRY_JITTER, MAX_LOG_ENTRY_JITTER));
            return true;
        }


        /// <summary>
        /// Negative amounts and amounts above the balance are rejected before the log is touched,
        /// so a rejected spend leaves no entry.
        /// </summary>
        public static bool SpendAmount(Currency currency, int amountToSpend)
        {
            int amount = GetBalance(currency);
            if (amountToSpend < 0)
            {
                BI.Error("NegativeSpend", amountToSpend.ToString());
                return false;
            }
            if (amountToSpend > amount)
            {
                BI.Error("InvalidSpend", "Got:" + amount + "Spend:" + amountToSpend);
                return false;
            }

            // Logged as a negative change; a failed validation aborts before anything is spent.
            if (!Instance.RecordCurrencyChange(currency, -amountToSpend))
            {
                return false;
            }
            bool success = Instance._SpendAmount(currency, amountToSpend);
            if (success)
            {
                Instance._AddTotalSpent(currency, amountToSpend);
                if (OnBalanceChanged != null)
                {
                    OnBalanceChanged(currency, GetBalance(currency));
                }
                if (OnBalanceDecreased != null)
                {
                    OnBalanceDecreased(currency);
                }
            }
            return success;
        }


        /// <summary>
        /// Unlike SpendAmount, a bad amount is clamped instead of rejected: a game balance of 30
        /// and a request of 50 spends 30, and -5 spends 0. The change is not passed through
        /// RecordCurrencyChange.
        /// </summary>
        public static void SpendAmountFromCurrentGameBalance(Currency currency, int amountToSpend)
        {
            if (amountToSpend < 0)
            {
                BI.Error("NegativeSpendGame", amountToSpend.ToString());
                amountToSpend = 0;
            }
            if (amountToSpend > GetBalanceInCurrentGame(currency))
            {
                int gameAmount = GetBalanceInCurrentGame(currency);
                BI.Error("InvalidSpendGame", "Got:" + gameAmount + "Spend:" + amountToSpend);
                amountToSpend = gameAmount;
            }

            bool success = Instance._SpendAmountFromCurrentGameBalance(currency, amountToSpend);
            if (success)
            {
                Instance._AddTotalSpent(currency, amountToSpend);
                if (OnBalanceChanged != null)
                {
                    OnBalanceChanged(currency, GetBalance(currency));
                }
                if (OnBalanceDecreased != null)
                {
                    OnBalanceDecreased(currency);
                }
            }
        }
        
        /// <summary>
        /// A currency is skipped when its total spent or total earned is -1 or positive.
        /// </summary>
        public static void SetInitialBalances()
        {
            BI.Event("SetBalance", null);
            foreach (InitialValueConfig initialValue in Instance.initialValues)
            {
                int total = GetTotalSpent(initialValue.currency);
                if (total == -1 || total > 0)
                {
                    continue;
                }
                total = GetTotalEarned(initialValue.currency);
                if (total == -1 || total > 0)
                {
                    continue;
                }
                // Goes through SetBalance, so the difference is logged and balance events fire.
                SetBalance(initialValue.currency, initialValue.initialBalance);
            }
        }


        /// <summary>
        /// Returns the first matching config entry, or 0 when the currency has none.
        /// </summary>
        public static int GetInitialBalance(Currency currency)
        {
            foreach (InitialValueConfig initialValue in Instance.initialValues)
            {
                if (initialValue.currency == currency)
                {
                    return initialValue.initialBalance;
                }
            }
            return 0;
        }


        /// <summary>
        /// A negative target is clamped to 0. The logged change is the difference from the old
        /// balance, so going from 50 to 80 logs 30 plus jitter.
        /// </summary>
        private static void SetBalance(Currency currency, int balance)
        {
            if (balance < 0)
            {
                BI.Error("NegativeBalance", balance.ToString());
                balance = 0;
            }
            int oldBalance = GetBalance(currency);
            if (!Instance.RecordCurrencyChange(currency, balance - oldBalance))
            {
                return;
            }
            bool success = Instance._SetBalance(currency, balance);
            if (success)
            {
                if (OnBalanceChanged != null)
                {
                    OnBalanceChanged(currency, balance);
                }
                bool incremental = balance >= oldBalance;
                if (incremental)
                {
                    if (OnBalanceIncreased != null)
                    {
                        OnBalanceIncreased(currency);
                    }
                }
                else
                {
                    if (OnBalanceDecreased != null)
                    {
                        OnBalanceDecreased(currency);
                    }
                }
            }
        }


        /// <summary>
        /// Early credits are queued unmultiplied, with the flag, and get the multiplier when
        /// they are replayed.
        /// </summary>
        public static void EarnAmount(Currency currency, int amountToEarn, bool withMultiplier = true)
        {
            // Negative input is rejected before the multiplier. Credits are dropped outright while
            // Ganav is set, even when Instance is still null, and only then are they queued or
            // applied.
            if (amountToEarn < 0)
            {
                BI.Error("NegativeEarn", amountToEarn.ToString());
                return;
            }
            if (withMultiplier && Instance != null)
            {
                amountToEarn = GetAmountWithMultiplier(currency, amountToEarn);
            }
            if (amountToEarn < 0)
            {
                BI.Error("NegativeEarnMultiplier", amountToEarn.ToString());
                return;
            }

            // GameState.Instance is null-checked because early credits can arrive before it
            // exists.
            if (GameState.Instance != null && GameState.Instance.Ganav)
            {
                return;
            }

            if (Instance == null)
            {
                CreditRecord record;
                record.currency = currency;
                record.amount = amountToEarn;
                record.withMultiplier = withMultiplier;
                preInitCredits.Add(record);
                return;
            }

            // A failed validation drops the credit without changing balance, totals or events.
            if (!Instance.RecordCurrencyChange(currency, amountToEarn))
            {
                return;
            }

            bool success = Instance._EarnAmount(currency, amountToEarn);
            if (success)
            {
                Instance._AddTotalEarned(currency, amountToEarn);
                if (OnBalanceChanged != null)
                {
                    OnBalanceChanged(currency, GetBalance(currency));
                }
                if (OnBalanceIncreased != null)
                {
                    OnBalanceIncreased(currency);
                }
            }
        }

        /// <summary>
        /// Reads Instance, so it needs the singleton. Only positive amounts of currencies with a
        /// configured multiplier change; the result is floored but never below 1, so 7 at 1.5 gives
        /// 10 and 1 at 0.2 gives 1.
        /// </summary>
        public static int GetAmountWithMultiplier(Currency currency, int amount)
        {
            if (amount > 0 && Instance.currencyMultipliers.ContainsKey(currency))
            {
                amount = Mathf.FloorToInt(amount * Instance.currencyMultipliers[currency]);
                amount = Mathf.Max(1, amount);
            }
            return amount;
        }


        public static string GetInsufficientFundsPopup(Currency currency)
        {
            return Instance._GetInsufficientFundsPopup(currency);
        }


        /// <summary>
        /// Uses the dictionary indexer, so a currency with no configured popup throws
        /// KeyNotFoundException; subclasses can override the lookup.
        /// </summary>
        protected virtual string _GetInsufficientFundsPopup(Currency currency)
        {
            return insufficientFundsPopup[currency];
        }
        
    }
}
