/*
 * Pause and unpause request messages, each with a generator asset that can be created from the
 * Messages asset menu. Neither message carries data, so each has one static shared instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Zaltarex {
	[CreateAssetMenu(menuName = "Messages/Request Pause Game", fileName = "RequestPauseGameMessage")]
	public class RequestPauseGameMessageGenerator : MessageGeneratorNoParameters<RequestPauseGameMessage> {}

    public class RequestPauseGameMessage {
        /// <summary>
        /// Shared instance for code that dispatches the request directly.
        /// </summary>
        public static readonly RequestPauseGameMessage instance = new RequestPauseGameMessage();
    }
    
	[CreateAssetMenu(menuName = "Messages/Request Unpause Game", fileName = "RequestUnpauseGameMessage")]
	public class RequestUnpauseGameMessageGenerator : MessageGeneratorNoParameters<RequestUnpauseGameMessage> {}

    public class RequestUnpauseGameMessage {
        public static readonly RequestUnpauseGameMessage instance = new RequestUnpauseGameMessage();
    }
}
