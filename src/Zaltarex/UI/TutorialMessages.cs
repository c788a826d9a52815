namespace Zaltarex.UI {

	/// <summary>A message about one tutorial hint, by its id.</summary>
	public abstract class TutorialMessageBase {
		protected TutorialMessageBase (string tutorialId) {
			TutorialId = tutorialId;
		}

		public string TutorialId { get; private set; }
	}

	/// <summary>Asks for a tutorial hint to be shown, unless the player has seen it.</summary>
	public class RequestShowTutorialUIMessage : TutorialMessageBase {
		public RequestShowTutorialUIMessage (string tutorialId) : base(tutorialId) {}
	}

	/// <summary>A tutorial hint is on screen.</summary>
	public class TutorialStartedMessage : TutorialMessageBase {
		public TutorialStartedMessage (string tutorialId) : base(tutorialId) {}
	}

	/// <summary>The player went through a tutorial hint.</summary>
	public class TutorialOverMessage : TutorialMessageBase {
		public TutorialOverMessage (string tutorialId) : base(tutorialId) {}
	}

	/// <summary>The player skipped a tutorial hint.</summary>
	public class TutorialSkippedMessage : TutorialMessageBase {
		public TutorialSkippedMessage (string tutorialId) : base(tutorialId) {}
	}
}
