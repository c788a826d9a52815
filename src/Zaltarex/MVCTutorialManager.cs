using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.UI;

namespace Zaltarex {

	/// <summary>
	/// Keeps which tutorial hints the player has seen (saved with the game state) and which one is on screen.
	/// A hint asked for is started only if it was not seen; once it is over or skipped it counts as seen.
	/// </summary>
	[CreateAssetMenu(menuName = "Zaltarex/Setup/Tutorial Manager")]
	public class MVCTutorialManager : ScriptableSingleton<MVCTutorialManager>, IMessageHandler {

		/// <summary>The id of the hint on screen, or null.</summary>
		public string ShownTutorial { get; private set; }

		public override void OnGameAwake () {
			base.OnGameAwake();
			ShownTutorial = null;
			GlobalMessagesHub.Instance.Subscribe<RequestShowTutorialUIMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<TutorialOverMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<TutorialSkippedMessage>(this);
		}

		public bool DidShowTutorial (string tutorialId) {
			return GameState.Instance.ShownTutorials.Contains(tutorialId);
		}

		public void OnMessage<T> (T message) where T : class {
			var tutorialMessage = message as TutorialMessageBase;
			if (message is RequestShowTutorialUIMessage) {
				if (DidShowTutorial(tutorialMessage.TutorialId) || ShownTutorial == tutorialMessage.TutorialId)
					return;
				ShownTutorial = tutorialMessage.TutorialId;
				GlobalMessagesHub.Instance.Dispatch(new TutorialStartedMessage(tutorialMessage.TutorialId));
			} else if (message is TutorialOverMessage || message is TutorialSkippedMessage) {
				if (!DidShowTutorial(tutorialMessage.TutorialId)) {
					GameState.Instance.ShownTutorials.Add(tutorialMessage.TutorialId);
					GameStateManager.Save();
				}
				if (ShownTutorial == tutorialMessage.TutorialId)
					ShownTutorial = null;
			}
		}
	}
}
