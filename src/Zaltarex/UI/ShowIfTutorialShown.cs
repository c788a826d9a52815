/*
 * Drawable that shows or hides itself by tutorial progress. It draws when showIfTutorialShown
 * matches whether any listed tutorial has been shown, and draws the opposite otherwise. Awake
 * subscribes to four tutorial messages on the global hub and OnDestroy removes the same four. A
 * message for a listed id sets a latch and asks for ShouldDraw to be checked again.
 */
namespace Zaltarex.UI
{
	using Zaltarex.Utils;
	using UnityEngine;
	using Zaltarex.Messages;

	public class ShowIfTutorialShown : DrawableBase, IMessageHandler
	{
		[EnumBasedString(typeof(Tutorial))]
		public string[] tutorialIds;

        public bool showIfTutorialShown;

        private bool tutorialShown;

		protected override void Awake()
		{
			base.Awake();

			// The latch is never cleared, so once set the element stays in its shown-tutorial
			// state for this object's lifetime.
			tutorialShown = false;

			GlobalMessagesHub.Instance.Subscribe<TutorialStartedMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<TutorialOverMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<TutorialSkippedMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<RequestShowTutorialUIMessage>(this);
		}

		protected void OnDestroy()
		{
			GlobalMessagesHub.Instance.Unsubscribe<TutorialStartedMessage>(this);
			GlobalMessagesHub.Instance.Unsubscribe<TutorialOverMessage>(this);
			GlobalMessagesHub.Instance.Unsubscribe<TutorialSkippedMessage>(this);
			GlobalMessagesHub.Instance.Unsubscribe<RequestShowTutorialUIMessage>(this);
		}
    
		public override bool ShouldDraw()
		{
			if (!base.ShouldDraw())
			{
				return false;
			}

			foreach (var tutorialId in tutorialIds)
			{
				var didShowTutorial = ScriptableSingleton<MVCTutorialManager>.Instance.DidShowTutorial(tutorialId);
				// The latch is only tested inside the loop, so an empty tutorialIds array always
				// yields !showIfTutorialShown.
				if (didShowTutorial || tutorialShown)
				{
					return showIfTutorialShown;
				}
			}

			return !showIfTutorialShown;
		}

		public void OnMessage<T>(T message)
			where T : class
		{
            var messageType = message.GetType();
            // A started message counts as well, so the state flips as soon as a listed tutorial
            // begins.
            if (messageType == typeof(TutorialStartedMessage) ||
                messageType == typeof(TutorialOverMessage) ||
                messageType == typeof(TutorialSkippedMessage) ||
                messageType == typeof(RequestShowTutorialUIMessage))
			{
				TutorialMessageBase tutorialMessage =
					(message as TutorialMessageBase);
				OnTutorialShown(tutorialMessage.TutorialId);
			}
		}
        
		private void OnTutorialShown(string shownTutorialId)
		{
			foreach (var tutorialId in tutorialIds)
			{
				if (tutorialId == shownTutorialId)
				{
					tutorialShown = true;
					CheckShouldDrawAgain();
					break;
				}
			}
		}
	}
}
