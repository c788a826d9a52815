/*
 * Base class for config managers whose CSV rows are identified by a single primary-key column.
 * GetConfigForRow maps each row's key to one CSVConfig object kept in currentConfig. GetConfig
 * wraps that object in a typed TConfig and caches the wrapper per row object. The cache is cleared
 * on game awake and, when caching is enabled, after a CSV override, so wrappers are rebuilt once
 * the data changes.
 */
using System;
using System.Collections.Generic;
using Zaltarex.Reporting;

namespace Zaltarex.Config
{
    public abstract class SingleKeyConfigManager<T, PKey, Attr, TConfig> : ConfigManagerBase<T, Attr>
        where T : SingleKeyConfigManager<T, PKey, Attr, TConfig>
        where Attr : struct, IConvertible
        where TConfig : class, IConfig<PKey>, new()
    {
        /// <summary>
        /// As a static field of a generic class, it exists once per closed manager type, so
        /// managers do not share a cache.
        /// </summary>
        private static Dictionary<CSVConfig, TConfig> configsCache = new Dictionary<CSVConfig, TConfig>();

        protected abstract int PrimaryKeyColumnIndex { get; }

        public static List<PKey> Keys
        {
            // Returns a copy, so callers can change the list without touching currentConfig.
            get { return new List<PKey>(Instance.currentConfig.Keys); }
        }

        public static int ItemsCount
        {
            get { return Instance.currentConfig.Count; }
        }

        protected override int NumOfKeys
        {
            get { return 1; }
        }

        protected virtual bool IsCachingEnabled
        {
            get { return true; }
        }

        protected readonly Dictionary<PKey, CSVConfig> currentConfig = new Dictionary<PKey, CSVConfig>();

        public override void OnGameAwake()
        {
            base.OnGameAwake();
            configsCache.Clear();
        }

        protected override void OverwriteConfigWithCsv(string csvText)
        {
            base.OverwriteConfigWithCsv(csvText);
            if (IsCachingEnabled)
            {
                configsCache.Clear();
            }
        }

        protected abstract PKey ParsePrimaryKey(string stringKey);

        protected override CSVConfig GetConfigForRow(string[] configValues, bool isOverride)
        {
            var stringKey = configValues[PrimaryKeyColumnIndex];
            // An empty key cell yields null instead of a row object.
            if (string.IsNullOrEmpty(stringKey))
                return null;

            var primaryKey = ParsePrimaryKey(stringKey);
            if (!currentConfig.ContainsKey(primaryKey))
            {
                // An override may change only existing entities: an unknown key is reported and
                // yields null. A base load instead creates an empty row object for the new key.
                if (isOverride)
                {
                    BI.Error(ConfigTypeName + "Config", "Entity " + primaryKey + " not found");
                    return null;
                }
                currentConfig[primaryKey] = new CSVConfig(new Dictionary<string, string>());
            }

            // A key seen before returns the same row object, so a repeated key gets the object
            // created the first time.
            return currentConfig[primaryKey];
        }

        public static bool HasConfig(PKey primaryKey)
        {
            return Instance.currentConfig.ContainsKey(primaryKey);
        }

        public static CSVConfig GetConfiguration(PKey primaryKey)
        {
            if (!HasConfig(primaryKey))
            {
                return EMPTY_CONFIG;
            }

            return Instance.currentConfig[primaryKey];
        }
        

        public static TConfig GetConfig(PKey primaryKey)
        {
            var configuration = GetConfiguration(primaryKey);
            // EMPTY_CONFIG is compared by reference, so only the shared placeholder returned for
            // unknown keys maps to null.
            if (configuration == EMPTY_CONFIG)
                return null;

            if (Instance.IsCachingEnabled && configsCache.ContainsKey(configuration))
                return configsCache[configuration];

            var config = new TConfig();
            config.Configure(primaryKey, configuration);
            if (Instance.IsCachingEnabled)
                configsCache[configuration] = config;
            return config;
        }
    }
}
