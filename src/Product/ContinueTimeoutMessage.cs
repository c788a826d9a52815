/*
 * Defines the parameterless ContinueTimeoutMessage with one shared static instance, and an
 * asset-menu generator class deriving from MessageGeneratorNoParameters for it.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
	[CreateAssetMenu(menuName = "Hopeless/Messages/Continue Timeout", fileName = "ContinueTimeoutMessage")]

	public class ContinueTimeoutMessageGenerator : MessageGeneratorNoParameters<ContinueTimeoutMessage>
	{
		
	}
	
	public class ContinueTimeoutMessage
	{
		public static readonly ContinueTimeoutMessage instance = new ContinueTimeoutMessage();
	}
	
}
