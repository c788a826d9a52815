/*
 * Runs the game's startup and passes lifecycle calls to the configured scriptable objects. Awake
 * initialises the service locator, claims the static instance and loads game state if needed.
 * Start calls OnGameAwake on every scriptable and then OnGameLateAwake, yielding now and then to
 * keep the loading screen responsive. It then hands off to the loading script or finishes the
 * scene-loaded step directly. Once loaded, actions queued by other code run in Update and
 * FixedUpdate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Zaltarex
{
    public sealed class GameController : MonoBehaviour
    {
        private const float DESIRED_LOADING_FPS = 15;
        /// <summary>
        /// At 15 frames per second, each loading slice gets 1/15, about 0.067 seconds, of work
        /// before a yield.
        /// </summary>
        private const float YIELD_INTERVAL = 1.0f / DESIRED_LOADING_FPS;
        
        private static GameController _instance = null;

        [SerializeField]
        private Loading loadingScript = null;

        [SerializeField]
        private ServiceLocator serviceLocator = null;

        [SerializeField]
        private ZaltarexScriptableObject[] scriptableObjects = null;

        [SerializeField]
        private int targetFrameRate = 60;

        [Header("Debug")]
        public bool debugDevice = false;
        [ConditionalHide("debugDevice", true)]
        public string debugDeviceName = "iPhone10,3";

        /// <summary>
        /// Static, so it is shared by all controllers and reset by every Awake, duplicates
        /// included.
        /// </summary>
        private static bool isGameLoaded = false;

        /// <summary>
        /// Tasks wait here until the game is loaded, because Update and FixedUpdate skip them
        /// before that.
        /// </summary>
        private Queue<Action> tasksForUpdate = new Queue<Action>();
        private Queue<Action> tasksForFixedUpdate = new Queue<Action>();

        public static GameController Instance
        {
            get
            {
                // If accessed before Awake has run, this finds the controller in the scene and
                // runs its Awake early so _instance is set. Unity still calls Awake later, so it
                // then runs twice for that object.
                if (_instance == null)
                {
                    var found = FindObjectOfType<GameController>();
                    if (found != null) {
                        found.Awake();
                    }
                }
                return _instance;
            }
        }

        public bool IsGameLoaded
        {
            get { return isGameLoaded; }
        }

        void Awake()
        {
            // Overrides the inspector value, so debugDevice is always false at runtime.
            debugDevice = false;

            if (serviceLocator != null)
            {
                serviceLocator.Init();
            }

            isGameLoaded = false;

            // The first controller becomes the instance and moves into SingletonsContainer. A
            // later one nulls its scriptables so that its Start takes the duplicate path.
            if (_instance == null)
            {
                _instance = this;
                SingletonsContainer.MakeSingleton(transform);
            }
            else if (_instance != this)
            {
                scriptableObjects = null;
                return;
            }

            if (!GameState.IsInitialized)
            {
                GameStateManager.Load();
            }

            Application.targetFrameRate = targetFrameRate;
            AndroidJNIHelper.debug = false;
        }

        IEnumerator Start()
        {
            // A duplicate's Awake cleared the static loaded flag, so it reruns the existing
            // instance's OnGameSceneLoaded to set it again before destroying this component.
            if(scriptableObjects == null)
            {
                _instance.OnGameSceneLoaded();
                Destroy(this);
                yield break;
            }

            var wait = new WaitForEndOfFrame();
            var time = Time.realtimeSinceStartup;

            for (var i = 0; i < scriptableObjects.Length ; ++i )
            {
                var scriptable = scriptableObjects[i];
                scriptable.OnGameAwake();
                if (loadingScript != null)
                {
                    // This pass covers the first half of the progress bar. With 4 scriptables it
                    // reports 0.125, 0.25, 0.375 and 0.5, and the late pass adds 0.5 to reach 1.
                    // Without a loading script there are no yields, and both passes run in one
                    // frame.
                    loadingScript.OnLoadScriptablesProgress((i + 1f) / (scriptableObjects.Length * 2));
                    if (Time.realtimeSinceStartup - time >= YIELD_INTERVAL) 
                    {
                        time = Time.realtimeSinceStartup;
                        yield return wait;
                    }
                }

            }

            for (var i = 0; i < scriptableObjects.Length ; ++i )
            {
                var scriptable = scriptableObjects[i];
                scriptable.OnGameLateAwake();
                if (loadingScript != null)
                {
                    loadingScript.OnLoadScriptablesProgress((i + 1f) / (scriptableObjects.Length * 2) + 0.5f);
                    if (Time.realtimeSinceStartup - time >= YIELD_INTERVAL) 
                    {
                        time = Time.realtimeSinceStartup;
                        yield return wait;
                    }
                }
                
            }

            // With a loading script, its LoadScene takes over and OnGameSceneLoaded is not called
            // here.
            if (loadingScript != null)
            {
                loadingScript.LoadScene();
            }
            else
            {
                OnGameSceneLoaded();
             }

            AndroidJNIHelper.debug = false;

        }

        private void OnGameSceneLoaded()
        {
            for (var i = 0; i < scriptableObjects.Length ; ++i )
            {
                var scriptable = scriptableObjects[i];
                scriptable.OnGameSceneLoaded();
            }
            Resources.UnloadUnusedAssets();
                
            // The flag is set after the message is dispatched, so GameLoadedMessage handlers still
            // read IsGameLoaded as false.
            GlobalMessagesHub.Instance.Dispatch(GameLoadedMessage.instance);
            isGameLoaded = true;
        }

        void OnApplicationPause(bool isPaused)
        {
            for (var i = 0; i < scriptableObjects.Length ; ++i )
            {
                var scriptable = scriptableObjects[i];
                scriptable.OnApplicationPause(isPaused);
            }
        }

        void OnApplicationQuit()
        {
            for (var i = 0; i < scriptableObjects.Length ; ++i )
            {
                var scriptable = scriptableObjects[i];
                scriptable.OnApplicationQuit();
            }
        }

        void Update()
        {
            if(!isGameLoaded || tasksForUpdate.Count <= 0)
                return;

            // The queue is copied and cleared before running, so a task that enqueues another
            // defers it to the next frame. Null tasks are skipped.
            var tasksForUpdateArray = tasksForUpdate.ToArray();
            tasksForUpdate.Clear();

            foreach (var task in tasksForUpdateArray) 
            {
                if(task != null)
                    task();
            }

        }

        void FixedUpdate()
        {
            if(!isGameLoaded || tasksForFixedUpdate.Count <= 0)
                return;

            // Same snapshot as in Update, so tasks added during this run wait for the next physics
            // step.
            var tasksForFixedUpdateArray = tasksForFixedUpdate.ToArray();
            tasksForFixedUpdate.Clear();

            foreach (var task in tasksForFixedUpdateArray)
            {
                if(task != null)
                    task();
            }
        }

        public void ExecuteOnUpdate(Action task)
        {
            tasksForUpdate.Enqueue(task);
        }

        public void ExecuteOnFixedUpdate(Action task)
        {
            tasksForFixedUpdate.Enqueue(task);
        }
    }
}
