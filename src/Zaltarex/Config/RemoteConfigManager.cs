/*
 * Loads the game's JSON configuration, layers country and A/B test overrides onto it, and hands
 * the result to every registered IConfigurable. Start runs LoadConfig, which applies the copy
 * saved at the previous launch, marks the manager initialized, and then downloads a fresh copy.
 * OnConfigLoaded stores that copy and, on a first launch, rolls a test ID; FinishLoadingConfig
 * then reapplies the overrides and calls Reconfigure. A server message or update prompt is kept in
 * static fields and shown once, either right away or when GameLoadedMessage arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Collections;
using Zaltarex.Engagement;
using Zaltarex.Messages;
using Zaltarex.Reporting;
using Zaltarex.Social;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex.Config
{
    //! Соединение с сервером данных, рандомизация и общий доступ к данным.
    public class RemoteConfigManager : MonoBehaviour, IMessageHandler
    {
        public static bool IsInitialized
        {
            get { return initialized; }
        }

        /// <summary>
        /// Objects registered before LoadConfig wait for its Init pass. Later ones are initialized
        /// at once with the current config, which may already be the downloaded one. A failing Init
        /// is reported, and the object stays registered.
        /// </summary>
        public static void Register(IConfigurable configurable)
        {
            configurables.Add(configurable);
            if (!initialized)
                return;

            try
            {
                configurable.Init(loadedConfig);
            }
            catch (Exception e)
            {
                BI.Error("RemoteConfigInit", configurable + ": " + e);
            }
        }

        protected void Awake()
        {
            // LoadConfig needs the static instance to host the download coroutine, and
            // FinishLoadingConfig subscribes it for GameLoadedMessage. DontDestroyOnLoad keeps it
            // alive across scene loads.
            instance = this;
            DontDestroyOnLoad(this);
        }

        protected void Start()
        {
            LoadConfig();
        }

        public void OnMessage<T>(T message) where T : class
        {
            var msgType = message.GetType();

            if (msgType == typeof(GameLoadedMessage))
            {
                GlobalMessagesHub.Instance.Unsubscribe<GameLoadedMessage>(this);
                ShowRemoteMessagePopup();
            }
        }
        
        public static  void LoadConfig()
        {
            // On a first launch the saved JSON is empty, so config is null: the apply steps return
            // early and each Init receives null.
            var config = ParseJson(GameState.Instance.SavedJsonConfig);
            ApplyCountryParameters(config);
            ApplyTestParameters(config);
            ReadMessageConfig(config);

            foreach (var configurable in configurables)
            {
                try
                {
                    configurable.Init(config);
                }
                catch (Exception e)
                {
                    BI.Error("RemoteConfigInit", configurable + ": " + e);
                }
            }

            // The flag is set even when config is null, so any later Register call initializes
            // immediately.
            initialized = true;
            loadedConfig = config;

            // Without an instance there is no host for the coroutine, so only the saved config is
            // used.
            if (instance == null)
                return;

            instance.StartCoroutine(WWWUtils.LoadTextEnumerator(CONFIG_URL, OnConfigLoaded, false));
        }

        private static void OnConfigLoaded(string json)
        {
            // An unchanged download is ignored, because LoadConfig already applied the saved copy,
            // and Reconfigure is not called again.
            if (!string.IsNullOrEmpty(GameState.Instance.SavedJsonConfig) && json == GameState.Instance.SavedJsonConfig)
            {
                return;
            }
            
            var config = ParseJson(json);
            if (config == null)
                return;

            loadedConfig = config;
            availableTestIDs = GetAvailableTestIDs(config);

            // The JSON is saved for the next launch; a test id is rolled on the first launch
            // only, and later launches keep the stored TestId.
            if (string.IsNullOrEmpty(GameState.Instance.SavedJsonConfig))
            {
                GameState.Instance.SavedJsonConfig = json;

                var testID = SelectTestID(config);
                ChooseTest(testID);
            }
            else
            {
                GameState.Instance.SavedJsonConfig = json;
                FinishLoadingConfig();
            }
        }

        public static void ChooseTest(string testID)
        {
            // Storing TestId is what lets ApplyTestParameters pick this test now and on later
            // launches.
            GameState.Instance.TestId = testID;

            RemoteCommunicationManager.SendEvent("TestID", testID);
            FacebookController.LogEvent("Test_" + testID);

            waitingForTestID = false;
            FinishLoadingConfig();
        }

        private static void FinishLoadingConfig()
        {
            // Country overrides are merged before test overrides, so a key set by both ends with
            // the test's value: base x=1, country x=2 and test x=3 give 3. Both merges change
            // loadedConfig in place.
            ApplyCountryParameters(loadedConfig);
            ApplyTestParameters(loadedConfig);
            ReadMessageConfig(loadedConfig);

            foreach (var configurable in configurables)
            {
                try
                {
                    configurable.Reconfigure(loadedConfig);
                }
                catch (Exception e)
                {
                    BI.Error("RemoteReconfigure", configurable + ": " + e);
                }
            }

            // If the game has not loaded yet, the popup waits for GameLoadedMessage, which
            // OnMessage handles by unsubscribing and then showing it.
            if (GameController.Instance.IsGameLoaded)
            {
                ShowRemoteMessagePopup();
            }
            else
            {
                GlobalMessagesHub.Instance.Subscribe<GameLoadedMessage>(instance);
            }
        }

        private static Dictionary<string, object> ParseJson(string json)
        {
            if (string.IsNullOrEmpty(json))
                return null;

            try
            {
                var config = json.DictionaryFromJson();
                if (config == null)
                    return null;

                // Parsing also sets shouldUpdate. It is true only when suggest_update is true and
                // latest_v differs from the running version; a missing latest_v defaults to the
                // running version, so it never triggers the prompt.
                shouldUpdate = config.GetBool(SUGGEST_UPDATE_KEY, false)
                               && config.GetString(LATEST_VERSION_KEY, CurrentBundleVersion.version) !=
                               CurrentBundleVersion.version;
                return config;
            }
            catch (Exception e)
            {
                BI.Error("RemoteConfig", e);
                return null;
            }
        }

        private static void ReadMessageConfig(Dictionary<string, object> config)
        {
            try
            {
                if (config == null || !config.ContainsKey(MESSAGE_ID_KEY))
                    return;

                var loadedMessageId = config.GetUintFromJson(MESSAGE_ID_KEY, GameState.Instance.MessageId);
                // A message is queued only when its id differs from the last one shown. GetMessage
                // later persists that id, so each id is shown at most once.
                if (loadedMessageId != GameState.Instance.MessageId && config.ContainsKey(MESSAGE_KEY))
                {
                    // For a non-string value, 'as string' yields null, and GetMessage then treats
                    // the message as absent.
                    message = config[MESSAGE_KEY] as string;
                    messageId = loadedMessageId;
                }
            }
            catch (Exception e)
            {
                BI.Error("RemoteConfigMessage", e);
            }
        }

        /// <summary>
        /// Collects the ids of test entries that have both an id and a chance, skipping entries
        /// that are not objects or whose id is empty. An exception ends the scan and returns
        /// whatever was collected so far.
        /// </summary>
        private static List<string> GetAvailableTestIDs(Dictionary<string, object> config)
        {
            var availableTestIDs = new List<string>();
            try
            {
                if (config == null || !config.ContainsKey(A_B_TESTS_LIST_KEY))
                    return availableTestIDs;

                var tests = config.GetList(A_B_TESTS_LIST_KEY);
                foreach (var testObj in tests)
                {
                    var test = testObj as Dictionary<string, object>;
                    if (test == null || !test.ContainsKey(A_B_TEST_ID_KEY) || !test.ContainsKey(A_B_TEST_CHANCE_KEY))
                        continue;

                    var id = test.GetString(A_B_TEST_ID_KEY, string.Empty);
                    if (string.IsNullOrEmpty(id))
                        continue;

                    availableTestIDs.Add(id);
                }
            }
            catch (Exception)
            {
            }

            return availableTestIDs;
        }

        private static string SelectTestID(Dictionary<string, object> config)
        {
            try
            {
                if (config == null || !config.ContainsKey(A_B_TESTS_LIST_KEY))
                    return string.Empty;

                // Seeding from the hash of the device Udid makes one device roll the same outcome
                // for the same test list. ResumeSeed afterwards restores normal randomness.
                RandomUtils.OverrideSeed(GameState.Instance.Udid.GetHashCode());

                var tests = config.GetList(A_B_TESTS_LIST_KEY);
                string selection = null;
                // Entries are rolled in list order, and the first one with a passing roll and a
                // non-empty id wins, so a later entry is reached only when every earlier roll
                // failed. If no entry qualifies, the result is null, or an empty string if an
                // entry passed with an empty id.
                foreach (var testObj in tests)
                {
                    var test = testObj as Dictionary<string, object>;
                    if (test == null || !test.ContainsKey(A_B_TEST_ID_KEY) || !test.ContainsKey(A_B_TEST_CHANCE_KEY))
                        continue;

                    float chance = test.GetFloatFromJson(A_B_TEST_CHANCE_KEY, 0f);
                    if (!RandomUtils.RandBool(chance))
                        continue;

                    selection = test.GetString(A_B_TEST_ID_KEY, string.Empty);
                    if (string.IsNullOrEmpty(selection))
                        continue;

                    break;
                }

                RandomUtils.ResumeSeed();

                return selection;
            }
            catch (Exception e)
            {
                BI.Error("RemoteConfigSelectTest", e);
            }

            return string.Empty;
        }

        private static void ApplyCountryParameters(Dictionary<string, object> config)
        {
            try
            {
                // The country override block sits under a top-level key equal to the device's
                // country code, and its contents are merged into the root of config.
                var cc = LocaleUtils.CountryCode;

                if (config == null || string.IsNullOrEmpty(cc) || !config.ContainsKey(cc))
                    return;

                var parameters = config.GetDictionary(cc);
                OverwriteConfig(config, parameters);
            }
            catch (Exception e)
            {
                BI.Error("RemoteConfigCC", e);
            }
        }

        private static void ApplyTestParameters(Dictionary<string, object> config)
        {
            try
            {
                if (config == null || string.IsNullOrEmpty(GameState.Instance.TestId)
                    || !config.ContainsKey(A_B_TESTS_LIST_KEY))
                    return;

                var tests = config.GetList(A_B_TESTS_LIST_KEY);
                foreach (var testObj in tests)
                {
                    var test = testObj as Dictionary<string, object>;
                    if (test == null || !test.ContainsKey(A_B_TEST_ID_KEY) || !test.ContainsKey(A_B_TEST_PARAMS_KEY))
                        continue;

                    var id = test.GetString(A_B_TEST_ID_KEY, string.Empty);
                    // Only the entry whose id equals the stored TestId is applied, and the scan
                    // stops at the first match.
                    if (id != GameState.Instance.TestId)
                        continue;

                    var parameters = test.GetDictionary(A_B_TEST_PARAMS_KEY);
                    OverwriteConfig(config, parameters);
                    return;
                }
            }
            catch (Exception e)
            {
                BI.Error("RemoteConfigTest", e);
            }
        }

        /// <summary>
        /// Merges overrides into orig recursively and in place: new keys are added, non-dictionary
        /// values replace existing ones, and dictionaries merge key by key. For example, orig
        /// {a:{b:1,c:2}} with overrides {a:{b:5}} becomes {a:{b:5,c:2}}. Added and replaced values
        /// are the override objects themselves, not copies.
        /// </summary>
        private static void OverwriteConfig(Dictionary<string, object> orig, Dictionary<string, object> overrides)
        {
            if (orig == null || overrides == null)
                return;

            foreach (var overridePair in overrides)
            {
                if (!orig.ContainsKey(overridePair.Key))
                {
                    orig[overridePair.Key] = overridePair.Value;
                    continue;
                }

                var overrideDictionary = overridePair.Value as Dictionary<string, object>;
                if (overrideDictionary == null)
                {
                    orig[overridePair.Key] = overridePair.Value;
                    continue;
                }

                var origDictionary = orig[overridePair.Key] as Dictionary<string, object>;
                // A dictionary override for a key whose current value is not a dictionary is
                // logged and skipped, and the original value is kept.
                if (origDictionary == null)
                {
                    BI.Error("RemoteConfig", overridePair.Key + " is a dictionary only in overrides");
                    continue;
                }

                OverwriteConfig(origDictionary, overrideDictionary);
            }
        }

        private static void ShowRemoteMessagePopup()
        {
            // A pending server message takes precedence. In that case the update flag stays set,
            // so the prompt can appear on a later call that finds no message.
            var msg = GetMessage();

            if (msg == null)
            {
                if (ShouldNotifyAboutUpdate())
                {
                    UIManager.instance.ShowPopup(Menu.UpdateGamePopup.ToString(), hideCurrentPopup: false,
                        hideOverlay: false);
                }

                return;
            }

            UIManager.instance.ShowInfo(msg, true, false);
        }

        private static bool ShouldNotifyAboutUpdate()
        {
            // Reading the flag clears it, so the update popup shows once for each parse that set
            // it.
            var result = shouldUpdate;
            shouldUpdate = false;
            return result;
        }

        private static string GetMessage()
        {
            if (string.IsNullOrEmpty(message))
                return null;

            // The id is persisted only when the message is actually handed out, so a message that
            // was never shown is queued again on a later run.
            GameState.Instance.MessageId = messageId;

            var loadedMessage = message;
            message = null;

            return loadedMessage;
        }

        private static readonly string CONFIG_URL =
            $"https://defs.game-config.example/com.example.game.{CurrentBundleVersion.version}.json";

        private const string SUGGEST_UPDATE_KEY = "suggest_update";
        private const string LATEST_VERSION_KEY = "latest_v";
        private const string MESSAGE_ID_KEY = "message_id";
        private const string MESSAGE_KEY = "message";
        private const string A_B_TESTS_LIST_KEY = "test";
        private const string A_B_TEST_ID_KEY = "id";
        private const string A_B_TEST_CHANCE_KEY = "chance";
        private const string A_B_TEST_PARAMS_KEY = "params";

        private static RemoteConfigManager instance;

        private static uint messageId;
        private static bool initialized;

        private static bool shouldUpdate = false;
        private static string message = null;

        private static Dictionary<string, object> loadedConfig;
        private static readonly List<IConfigurable> configurables = new List<IConfigurable>();

        public static List<string> availableTestIDs = null;
        public static bool waitingForTestID = false;
    }
}
