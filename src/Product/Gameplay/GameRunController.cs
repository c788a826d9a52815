/*
 * Runs each game run on the shared GameRunModel and current StageModel, driven by messages. A
 * start request resets the counters, sets the stage number one below the start stage and asks the
 * stage group to start. A continue request resumes the same run. A game-over request records
 * bests, saves when the best stage rose and shows the game-over menu. Losing messages only stop
 * the run; the menu and scoring wait for a game-over request. Each entity EntitiesController
 * finishes raises the handled count, which is the run's score.
 */
using System;
using Fabric.Crashlytics;
using UnityEngine;
using Zaltarex;
using Zaltarex.Messages;
using Zaltarex.Reporting;
using Zaltarex.UI;
using Product.Gameplay.Entities;
using Product.Gameplay.Stages;

namespace Product.Gameplay {
	[CreateAssetMenu(menuName = "Hopeless/Setup/Gameplay/Game Run Controller", fileName = "GameRunController")]
	public class GameRunController : ZaltarexScriptableObject, IMessageHandler {

		private GameRunModel gameRunModel;
		private StageModel currentStageModel;


		[Header("Debug")]
		[SerializeField]
		private int startFromStageNumber = 1;
		
		public override void OnGameAwake() {
			base.OnGameAwake();

			gameRunModel = ServiceLocator.Get<GameRunModel>();
			currentStageModel = ServiceLocator.Get<StageModel>();

			// Starts out not running, so pause and back-button handling do nothing until
			// StartGame.
			gameRunModel.IsGameRunning = false;
			
			EntitiesController.OnDoneWithEntity += OnDoneWithEntity;
			
			GlobalMessagesHub.Instance.Subscribe<RequestStartGameMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<RequestContinueStageMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<RequestGameOverMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<MainBlobEatenByMonsterMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<MainBlobShotBlobMessage>(this);

			startFromStageNumber = 1;
		}
		
		public void OnMessage<T>(T message) where T : class {
			var type = message.GetType();

			if (type == typeof(RequestStartGameMessage)) {
				StartGame();
			}
			else if (type == typeof(RequestContinueStageMessage)) {
				ContinueGame();
			}
			else if (type == typeof(RequestGameOverMessage) ) {
				GameOver();
			}
			else if (type == typeof(MainBlobEatenByMonsterMessage) ) {
				gameRunModel.IsGameRunning = false;
			}
			else if (type == typeof(MainBlobShotBlobMessage) ) {
				gameRunModel.IsGameRunning = false;
			}
		}

		private void StartGame() {
			GC.Collect();
			
			gameRunModel.EntitiesHandled = 0;
			// The stage number is set one below the start stage, so that starting the stage group,
			// which advances it, lands on the start stage.
			currentStageModel.StageNumber = startFromStageNumber - 1;

			GlobalMessagesHub.Instance.Dispatch(RequestStartStageGroupMessage.instance);
			UIManager.instance.ToggleMenu(Menu.GameGuiMenu.ToString());
			
			// Read by GameOver to compute LastGameDuration.
			gameRunModel.StartTime = Time.time;

			GameState.Games++;
			gameRunModel.IsGameRunning = true;

			Crashlytics.SetKeyValue("last_gameplay", "started");
			Crashlytics.Log("StartNewGame");
			
			GlobalMessagesHub.Instance.Dispatch(new GameStartedMessage());
			
			GameBI.ReportGameEvent("GameStarted", currentStageModel);
		}
		
		private void ContinueGame() {

			// Continuing keeps EntitiesHandled, StartTime and the stage number, so the score keeps
			// counting from where the run stopped.
			gameRunModel.IsGameRunning = true;

			UIManager.instance.ToggleMenu(Menu.GameGuiMenu.ToString());
			
			Crashlytics.SetKeyValue("last_gameplay", "continue");
			Crashlytics.Log("OnContinue");
			
			GameBI.ReportGameEvent("GameContinued", currentStageModel);
		}

		private void GameOver() {
			gameRunModel.IsGameRunning = false;
			// HighScoreUpdated turns true only when the stage reached beats the stored best. A new
			// best entity count is stored but on its own triggers no save or score post. Example:
			// best stage 4 and stage 5 reached sets MaxStage to 5 and saves.
			gameRunModel.HighScoreUpdated = false;

			int entitiesHandled = gameRunModel.EntitiesHandled;
			if (entitiesHandled > gameRunModel.MaxEntitiesHandled) {
				gameRunModel.MaxEntitiesHandled = entitiesHandled;
			}
			
			int stage = gameRunModel.MaxStage;
			if (currentStageModel.StageNumber > stage) {
				gameRunModel.MaxStage = currentStageModel.StageNumber;
				gameRunModel.HighScoreUpdated = true;
			}
			
			
			if (gameRunModel.HighScoreUpdated) {
				GameStateManager.Save();
				GameEngine.instance.PostScore();
			}

			UIManager.instance.ToggleMenu(Menu.GameOverMenu.ToString());

			// Measured in Time.time from the last StartGame, so time spent in continues is
			// included.
			gameRunModel.LastGameDuration = Time.time - gameRunModel.StartTime;
			
			Crashlytics.SetKeyValue("last_gameplay", "over");
			Crashlytics.Log("OnGameOver");
			
			GlobalMessagesHub.Instance.Dispatch(new GameOverMessage());

			// The reported score is the handled entity count, and the time is whole seconds
			// rounded down.
			var data = BI.GetDataObject();
			data["lastLevel"] = currentStageModel.StageNumber;
			data["score"] = entitiesHandled;
			data["time"] = Mathf.FloorToInt(gameRunModel.LastGameDuration);
			GameBI.ReportGameEvent("GameOver", currentStageModel, data);
		}


		/// <summary>
		/// Handles callback in the main game thread
		/// </summary>
		private void OnDoneWithEntity(EntityController entity) {
			// The count rises at once; only the message dispatch goes through ExecuteOnUpdate.
			gameRunModel.EntitiesHandled++;

			GameController.Instance.ExecuteOnUpdate(() => {
				GlobalMessagesHub.Instance.Dispatch(EntityHandledMessage.instance);
			});
		}
	}
}
