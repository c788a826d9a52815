/*
 * Defines the parameterless GotCoinsFromRVMessage with one shared static instance, and an
 * asset-menu generator class deriving from MessageGeneratorNoParameters for it.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Got Coins From RV", fileName = "GotCoinsFromRVMessage")]
    public class GotCoinsFromRVMessageGenerator : MessageGeneratorNoParameters<GotCoinsFromRVMessage>
    {

    }

	public class GotCoinsFromRVMessage
	{
		public static readonly GotCoinsFromRVMessage instance = new GotCoinsFromRVMessage();
	}
}
