/*
 * Holds the configured feature-unlock entries and answers whether a parameter is one of them and
 * at which stage its feature opens. OnGameAwake copies the serialized array into a dictionary
 * keyed by each entry's param, so lookups work only after it has run.
 */
using UnityEngine;

namespace Zaltarex.Config
{
    //! Групировка игровой логики, описывающей открытие игровых фич (систем)
    [UnityEngine.CreateAssetMenu(menuName = "Setup/Game Features Unlock Model")]
    public class GameFeaturesUnlockModel : ScriptableSingleton<GameFeaturesUnlockModel>
    {
        [UnityEngine.SerializeField]
        ConfigurableInt[] _gameEvents;


        readonly System.Collections.Generic.Dictionary<IntParam, ConfigurableInt> gameEvents =
            new System.Collections.Generic.Dictionary<IntParam, ConfigurableInt>();

        public override void OnGameAwake()
        {
            base.OnGameAwake();
            foreach (ConfigurableInt param in _gameEvents)
            {
                // Assigning through the indexer lets a later entry with the same param replace an
                // earlier one instead of throwing.
                gameEvents[param.param] = param;
            }
        }

        public bool IsUnlockFeatureParam(IntParam param)
        {
            return gameEvents.ContainsKey(param);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a param that OnGameAwake did not register, so check
        /// IsUnlockFeatureParam first.
        /// </summary>
        public int GetMaxStageToUnlock(IntParam featureUnlockParam)
        {
            return gameEvents[featureUnlockParam].Value;
        }

        public int GetMaxStageToUnlock(ConfigurableInt featureUnlock)
        {
            // The registered entry's tuned Value, whichever instance with this param is passed.
            return gameEvents[featureUnlock.param].Value;
        }
    }
}
