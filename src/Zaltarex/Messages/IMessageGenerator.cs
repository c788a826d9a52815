using System;

namespace Zaltarex.Messages {

	/// <summary>Objects implementing this interface would be 'generators' for
	/// some specific message. This allows us to garbage collect the messages (by adding proper
	/// logic to the destroy methods for those messages). Stay patient until the logic is
	/// fully tested.</summary>
	public interface IMessageGenerator {

		object New ();
		Type GetMessageType ();

	}
}
