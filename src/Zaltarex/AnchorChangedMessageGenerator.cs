/*
 * Declares a payload-free AnchorChangedMessage with one shared instance, and an empty generator
 * subclass typed to it.
 */
using Zaltarex.Messages;

namespace Zaltarex
{
	public class AnchorChangedMessageGenerator : MessageGeneratorNoParameters<AnchorChangedMessage>
	{
	}
	public class AnchorChangedMessage
	{
		public static readonly AnchorChangedMessage instance = new AnchorChangedMessage();
	}
}
