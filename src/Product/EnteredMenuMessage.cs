/*
 * Defines the parameterless EnteredMenuMessage with a single shared instance, and an asset-menu
 * generator class for it.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
	[CreateAssetMenu(menuName = "Hopeless/Messages/EnteredMenu", fileName = "EnteredMenuMessage")]
	public class EnteredMenuMessageGenerator : MessageGeneratorNoParameters<EnteredMenuMessage>
	{
		
	}
	
	public class EnteredMenuMessage
	{
		public static readonly EnteredMenuMessage instance = new EnteredMenuMessage();
	}
}
