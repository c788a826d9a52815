/*
 * Gives a ScriptableObject subclass a static Instance that is assigned in OnGameAwake. Until then
 * Instance is null and IsInitialized is false, and any later-awaking asset of the same type
 * replaces it.
 */
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;

namespace Zaltarex
{
    public abstract class ScriptableSingleton<T> : ZaltarexScriptableObject where T : ScriptableSingleton<T>
    {
        public static bool IsInitialized { get => instance != null; }

        private static T instance;
        public static T Instance { get => instance; }

        public override void OnGameAwake()
        {
            base.OnGameAwake();
            instance = this as T;
        }
    }
}
