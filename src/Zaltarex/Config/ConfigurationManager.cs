/*
 * Resolves typed game settings (bool, int, float, string) from three sources in order: a
 * per-setting static value, a remote config tree, and a fallback supplied by a subclass.
 * OnGameAwake registers the instance with RemoteConfigManager. Init and Reconfigure both rebuild
 * four static maps from a nested dictionary by following each configured dotted remotePath. The
 * static getters check StaticValue first, then the matching map, then the abstract _Get methods on
 * Instance. The maps are static and shared by every caller, so each reload replaces all previously
 * loaded values.
 */
using System;
using System.Collections.Generic;
using Zaltarex.Collections;
using Zaltarex.Reporting;


namespace Zaltarex.Config
{
    public abstract class ConfigurationManager : ScriptableSingleton<ConfigurationManager>, IConfigurable
    {
        /// <summary>
        /// Each entry links one param enum value to a dotted path in the remote tree. Entries are
        /// loaded in array order, so if two entries share a param, the later one's value wins.
        /// </summary>
        public ConfigurableBoolParamConfig[] boolParamsConfig;
        public ConfigurableIntParamConfig[] intParamsConfig;
        public ConfigurableFloatParamConfig[] floatParamsConfig;
        public ConfigurableStringParamConfig[] stringParamsConfig;

        /// <summary>
        /// These maps are cleared at the start of every LoadAllParams, so they only ever hold
        /// values from the most recent tree.
        /// </summary>
        private static readonly Dictionary<BoolParam, bool> remoteBoolParams = new Dictionary<BoolParam, bool>();
        private static readonly Dictionary<IntParam, int> remoteIntParams = new Dictionary<IntParam, int>();
        private static readonly Dictionary<FloatParam, float> remoteFloatParams = new Dictionary<FloatParam, float>();
        private static readonly Dictionary<StringParam, string> remoteStringParams = new Dictionary<StringParam, string>();


        /// <summary>
        /// The path readers throw this when a path segment is missing, so LoadParams can skip
        /// absent keys quietly while still reporting other failures.
        /// </summary>
        private class ConfigPathDoesNotExistException : Exception
        {
            public ConfigPathDoesNotExistException(string path) : base(path) { }
        }


        /// <summary>
        /// Pairs a param enum value with its remote path; the four subclasses below fix T to each
        /// param type.
        /// </summary>
        public class ConfigurableParamConfig<T>
        {
            public T param;
            public string remotePath;
        }

        [Serializable]
        public class ConfigurableBoolParamConfig : ConfigurableParamConfig<BoolParam>
        {
        }

        [Serializable]
        public class ConfigurableIntParamConfig : ConfigurableParamConfig<IntParam>
        {
        }

        [Serializable]
        public class ConfigurableFloatParamConfig : ConfigurableParamConfig<FloatParam>
        {
        }

        [Serializable]
        public class ConfigurableStringParamConfig : ConfigurableParamConfig<StringParam>
        {
        }

        /// <summary>
        /// Registers this instance, which implements IConfigurable, and uses Unity's
        /// DontDestroyOnLoad to keep the object alive across scene loads.
        /// </summary>
        public override void OnGameAwake()
        {
            base.OnGameAwake();
            RemoteConfigManager.Register(this);
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// Each game implements these fallbacks. They run only when the param is not StaticValue
        /// and the last load stored no remote value for it.
        /// </summary>
        protected abstract bool _GetBool(ConfigurableBool boolParam);

        protected abstract int _GetInt(ConfigurableInt intParam);

        protected abstract float _GetFloat(ConfigurableFloat floatParam);

        protected abstract string _GetString(ConfigurableString stringParam);

        /// <summary>
        /// Init and Reconfigure do the same thing: a full rebuild, not a merge. A key missing from
        /// the new tree reverts to the provider value.
        /// </summary>
        public void Init(Dictionary<string, object> config)
        {
            LoadAllParams(config);
        }

        public void Reconfigure(Dictionary<string, object> config)
        {
            LoadAllParams(config);
        }

        private void LoadAllParams(Dictionary<string, object> config)
        {
            // Clearing first stops values from an earlier tree from surviving a reload that no
            // longer contains them.
            remoteBoolParams.Clear();
            remoteIntParams.Clear();
            remoteFloatParams.Clear();
            remoteStringParams.Clear();

            // With a null tree all maps stay empty, and every non-StaticValue param falls back to the
            // provider.
            if (config == null)
            {
                return;
            }

            LoadParams(config, boolParamsConfig, remoteBoolParams, GetParamFromPath<bool>);
            // Ints and floats go through their own JSON readers, while bools and strings use the
            // generic Get<T>.
            LoadParams(config, intParamsConfig, remoteIntParams, GetIntFromPath);
            LoadParams(config, floatParamsConfig, remoteFloatParams, GetFloatFromPath);
            LoadParams(config, stringParamsConfig, remoteStringParams, GetParamFromPath<string>);
        }

        /// <summary>
        /// Reads each entry's path and stores the result under its param. A missing path is
        /// skipped. Any other exception is passed to BI.Error under "RemoteParams" and the loop
        /// moves on, so one bad entry does not block the others.
        /// </summary>
        private static void LoadParams<U, V>(Dictionary<string, object> config, ConfigurableParamConfig<U>[] paramConfigs,
            Dictionary<U, V> remoteParams, Func<Dictionary<string, object>, string, V> GetParamFunc)
        {
            foreach (var paramConfig in paramConfigs)
            {
                try
                {
                    var value = GetParamFunc(config, paramConfig.remotePath);
                    remoteParams[paramConfig.param] = value;
                }
                catch (ConfigPathDoesNotExistException)
                {
                    //ignore it, config from server could have less params than we have
                }
                catch (Exception e)
                {
                    BI.Error("RemoteParams", e);
                }
            }
        }

        /// <summary>
        /// Once the final key is known to exist, reads it with Get&lt;T&gt;, passing default(T) as
        /// the fallback.
        /// </summary>
        private static T GetParamFromPath<T>(Dictionary<string, object> config, string path)
        {
            config = GetLastConfigInPath(config, path, out string lastPart);

            if (config == null)
            {
                //ignore it, config from server could have less params than we have
                throw new ConfigPathDoesNotExistException(lastPart);
            }

            return config.Get<T>(lastPart, default(T));
        }

        private static int GetIntFromPath(Dictionary<string, object> config, string path)
        {
            config = GetLastConfigInPath(config, path, out string lastPart);

            if (config == null)
            {
                //ignore it, config from server could have less params than we have
                throw new ConfigPathDoesNotExistException(lastPart);
            }

            return config.GetIntFromJson(lastPart, 0);
        }

        private static float GetFloatFromPath(Dictionary<string, object> config, string path)
        {
            config = GetLastConfigInPath(config, path, out string lastPart);

            if (config == null)
            {
                //ignore it, config from server could have less params than we have
                throw new ConfigPathDoesNotExistException(lastPart);
            }

            return config.GetFloatFromJson(lastPart, 0f);
        }

        /// <summary>
        /// Example: "ads.interval" splits into ["ads", "interval"]. The loop descends into the
        /// "ads" dictionary via GetDictionary, then sets lastPart to "interval". The method returns
        /// the "ads" dictionary if it contains "interval", otherwise null. A path with no dot skips
        /// the loop and checks the root.
        /// </summary>
        private static Dictionary<string, object> GetLastConfigInPath(Dictionary<string, object> config, string path,
            out string lastPart)
        {
            var parts = path.Split('.');

            for (int i = 0; i < parts.Length - 1; i++)
            {
                lastPart = parts[i];

                if (!config.ContainsKey(lastPart))
                {
                    // Here lastPart still holds the missing intermediate segment, so the exception
                    // message names that segment rather than the leaf key.
                    return null;
                }

                config = config.GetDictionary(lastPart);
            }

            lastPart = parts[parts.Length - 1];

            if (!config.ContainsKey(lastPart))
            {
                return null;
            }

            return config;
        }

        /// <summary>
        /// Lookup order is the static value for StaticValue, then the remote value, then the game's
        /// provider. StaticValue never touches the remote map or Instance.
        /// </summary>
        public static bool GetBool(ConfigurableBool boolParam)
        {
            if (boolParam.param == BoolParam.StaticValue)
            {
                return boolParam.staticValue;
            }

            if (remoteBoolParams.ContainsKey(boolParam.param))
            {
                return remoteBoolParams[boolParam.param];
            }


            return Instance._GetBool(boolParam);
        }

        /// <summary>
        /// Uses the same three-step lookup as GetBool: static value, then remote map, then
        /// Instance._GetInt.
        /// </summary>
        public static int GetInt(ConfigurableInt intParam)
        {
            if (intParam.param == IntParam.StaticValue)
            {
                return intParam.staticValue;
            }

            if (remoteIntParams.ContainsKey(intParam.param))
            {
                return remoteIntParams[intParam.param];
            }


            return Instance._GetInt(intParam);
        }

        /// <summary>
        /// Uses the same order for floats. A remote value is whatever GetFloatFromJson returned
        /// when the tree was loaded.
        /// </summary>
        public static float GetFloat(ConfigurableFloat floatParam)
        {
            if (floatParam.param == FloatParam.StaticValue)
            {
                return floatParam.staticValue;
            }

            if (remoteFloatParams.ContainsKey(floatParam.param))
            {
                return remoteFloatParams[floatParam.param];
            }


            return Instance._GetFloat(floatParam);
        }

        /// <summary>
        /// A StaticValue string is returned exactly as stored on the param, with no remote or
        /// provider lookup.
        /// </summary>
        public static string GetString(ConfigurableString stringParam)
        {
            if (stringParam.param == StringParam.StaticValue)
            {
                return stringParam.staticValue;
            }

            if (remoteStringParams.ContainsKey(stringParam.param))
            {
                return remoteStringParams[stringParam.param];
            }

            return Instance._GetString(stringParam);
        }
    }
}
