namespace Zaltarex {

	/// <summary>Sent once on the global hub when the game scene has loaded. Carries no data.</summary>
	public class GameLoadedMessage {
		public static readonly GameLoadedMessage instance = new GameLoadedMessage();
	}
}
