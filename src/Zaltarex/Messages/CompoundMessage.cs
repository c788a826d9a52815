namespace Zaltarex.Messages {

	/// <summary>Several messages sent as one. Hubs never deliver it as such: they dispatch each
	/// message inside it, in order.</summary>
	public class CompoundMessage {

		public CompoundMessage (object[] messages) {
			Messages = messages;
		}

		public object[] Messages { get; }
	}
}
