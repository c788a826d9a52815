/*
 * Loading-screen component that prepares the screen, shows a tip and loads a target scene without
 * activating it. Progress is split: loading of scriptable objects maps into 0 to
 * afterScriptableObjectsProgress, and scene loading fills the rest. Once the scene reaches 0.9, it
 * waits until minLoadingTime has passed since the level loaded and then allows activation. An
 * error reported through ErrorReporter blocks activation and shows the message in the tip box.
 */
using System.Collections;
using System.Collections.Generic;
using Zaltarex.Collections;
using Zaltarex.Gameplay;
using Zaltarex.Reporting;
using Zaltarex.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zaltarex {
	public class Loading : MonoBehaviour {
		[SerializeField] string loadedScene;
		[SerializeField] Text loadingTipTextBox;
		[Tooltip("This is useful if we're playing an important (e.g. story) animation at the loading screen")]
		[SerializeField] float minLoadingTime;
		[SerializeField] string[] loadingTips;
		[SerializeField] bool isLandscape = true;
		[SerializeField] bool allowAutoRotate = true;
		[SerializeField] float afterScriptableObjectsProgress = 0.5f;

		AsyncOperation loadingOperation;

		bool hadError;

		protected virtual void Awake() {
			hadError = false;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Engine.LockOrientation();
			if (allowAutoRotate) {
				Screen.orientation = ScreenOrientation.AutoRotation;
				AllowAutorotateToDefaultOrientations();
			}
		}

		protected virtual void Start() {
			// The genuine check runs only while the state is Unchecked and the check is available;
			// a failed check also sends a BI event.
			if (GameState.Instance.IsPirate == GameState.Piracy.Unchecked && Application.genuineCheckAvailable) {
				if (Application.genuine) {
					GameState.Instance.IsPirate = GameState.Piracy.NotPirate;
				} else {
					GameState.Instance.IsPirate = GameState.Piracy.Pirate;
					BI.Event("ganav");
				}
			}

			string tip;
			// Visits is used as a 1-based index, so early visits show tips in order (visit 2 shows
			// loadingTips[1]) and later visits get a random tip.
			if (GameState.Instance.Visits <= loadingTips.Length) {
				tip = loadingTips[GameState.Instance.Visits - 1];
			} else {
				tip = loadingTips.ChooseRandom();
			}

			// Turns literal backslash-n sequences from the tip strings into real line breaks.
			loadingTipTextBox.text = tip.Replace("\\n", "\n");
		}

		protected void OnEnable() {
			// Removing the handler before adding it keeps a single subscription across repeated
			// enables.
			ErrorReporter.OnError -= OnError;
			ErrorReporter.OnError += OnError;
		}

		protected void OnDisable() {
			ErrorReporter.OnError -= OnError;
		}

		protected void Update() {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Application.Quit();
			}
		}

		public void OnLoadScriptablesProgress(float progress) {
			// With a split of 0.5, scriptables at 60% report an overall progress of 0.3.
			OnProgress(progress * afterScriptableObjectsProgress);
		}

		void OnLoadSceneProgress(float progress) {
			// Scene progress fills the rest: a scene progress of 0.5 with a split of 0.5 gives
			// 0.75.
			OnProgress(progress * (1 - afterScriptableObjectsProgress) + afterScriptableObjectsProgress);
		}

		/// <summary>
		/// Empty hook for subclasses to display progress.
		/// </summary>
		protected virtual void OnProgress(float progress) {

		}

		protected void OnDoneLoading(AsyncOperation op) {
			// After an error, the scene is never activated from here.
			if (hadError) {
				return;
			}
			loadingOperation = op;
			// With a minLoadingTime of 3 and 1.2 seconds elapsed, the start is delayed by 1.8
			// seconds.
			if (Time.timeSinceLevelLoad >= minLoadingTime) {
				OnDoneWaitingForLoading();
			} else {
				CoroutineUtils.DelaySeconds(this, OnDoneWaitingForLoading, minLoadingTime - Time.timeSinceLevelLoad);
			}
		}

		protected virtual void OnDoneWaitingForLoading() {
			StartGame();
		}

		protected void StartGame() {
			// Allowing activation lets the held async load finish and switch to the new scene.
			if (loadingOperation != null) {
				loadingOperation.allowSceneActivation = true;
			}
		}

		void AllowAutorotateToDefaultOrientations() {
			if (isLandscape) {
				Engine.AllowAutorotateToLandscapeOrientations();
			} else {
				Engine.AllowAutorotateToPortraitOrientations();
			}
		}

		void OnError(string message) {
			// Unsubscribes at once, so only the first error message is shown.
			ErrorReporter.OnError -= OnError;
			hadError = true;
			loadingTipTextBox.gameObject.SetActive(true);
			if (loadingTipTextBox) {
				loadingTipTextBox.text = message;
			}
		}

		public void LoadScene() {
			LoadScene(loadedScene, OnLoadSceneProgress, OnDoneLoading);
		}

		Coroutine LoadScene(string sceneName, System.Action<float> OnProgress, System.Action<AsyncOperation> OnDone, bool autoChangeScene = false) {
			return StartCoroutine(LoadSceneCoroutine(sceneName, OnProgress, OnDone, autoChangeScene));
		}

		static IEnumerator LoadSceneCoroutine(string sceneName, System.Action<float> OnProgress, System.Action<AsyncOperation> OnDone, bool autoChangeScene) {
			var loadingOperation = SceneManager.LoadSceneAsync(sceneName);
			// Activation is held back, so the load pauses at 0.9 until StartGame allows it.
			loadingOperation.allowSceneActivation = autoChangeScene;
			// Progress stops at 0.9 while activation is held, so dividing by 0.9 maps it to 0 to
			// 1; e.g. 0.45 reports 0.5.
			while (loadingOperation.progress < 0.9f) {
				if (OnProgress != null) {
					OnProgress(loadingOperation.progress / 0.9f);
				}
				// Yielding 0 waits one frame between progress reports.
				yield return 0;
			}

			if (OnDone != null) {
				OnDone(loadingOperation);
			}
		}
	}
}
