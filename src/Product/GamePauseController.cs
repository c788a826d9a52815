/*
 * Pauses gameplay on pause requests, when the app goes to background, and on the UI back button,
 * and resumes it on unpause requests. Pausing shows the pause popup, sets time scale to 0 and
 * pauses music, but only while the shared GameRunModel says a game is running. OnGameAwake must
 * run first, since it fetches that model.
 */
using Product.Gameplay;
using UnityEngine;
using Zaltarex;
using Zaltarex.Audio;
using Zaltarex.Gameplay;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product {
	[CreateAssetMenu(menuName = "Hopeless/Setup/Game Pause Controller")]
	public class GamePauseController : ZaltarexScriptableObject, IMessageHandler {

		private GameRunModel gameRunModel;

		/// <summary>
		/// Captured from TimeManager at scene load; unpausing restores this value, not the scale in
		/// effect just before the pause.
		/// </summary>
		private float desiredTimeScale;

		public override void OnGameAwake() {
			base.OnGameAwake();

			gameRunModel = ServiceLocator.Get<GameRunModel>();

			GlobalMessagesHub.Instance.Subscribe<RequestUnpauseGameMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<RequestPauseGameMessage>(this);
			
			UIManager.OnBackButton += OnBackButton;
		}

		public override void OnGameSceneLoaded() {
			base.OnGameSceneLoaded();

			desiredTimeScale = TimeManager.instance.desiredTimeScale;
		}
		
		public override void OnApplicationPause(bool isPaused) {
			base.OnApplicationPause(isPaused);

			// Only going to background pauses; returning to foreground leaves the game paused
			// until an unpause request arrives.
			if (isPaused) {
				PauseGame();
			}
		}

		public void OnMessage<T>(T message) where T : class {
			var type = message.GetType();

			if (type == typeof(RequestUnpauseGameMessage)) {
				UnpauseGame();
			}
			else if (type == typeof(RequestPauseGameMessage)) {
				PauseGame();
			}
		}

		private void PauseGame() {
			if (!gameRunModel.IsGameRunning)
				return;

			UIManager.instance.ShowPopup(Menu.PausePopup.ToString(), null, false, false);

			TimeManager.instance.SetTimeScale(0f);

			AudioManager.PauseMusic();
		}
		
		/// <summary>
		/// Unpausing has no running-game check: time scale and music are always restored.
		/// </summary>
		private void UnpauseGame() {
			if (UIManager.instance.IsPopupShown(Menu.PausePopup.ToString())) {
				UIManager.instance.HidePopup(Menu.PausePopup.ToString(),false);
			}
			
			TimeManager.instance.SetTimeScale(desiredTimeScale);
			
			AudioManager.UnpauseMusic();
		}

		private void OnBackButton(MutableBool handled) {
			// Outside a running game the press is not claimed and handled is left as it was.
			if (!gameRunModel.IsGameRunning)
				return;

			handled.value = true;
			
			PauseGame();
		}
	}
}
