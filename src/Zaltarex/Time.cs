/*
 * Data-free message signalling that UTC time was obtained, with a generator asset and one shared
 * static instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Zaltarex {
    [CreateAssetMenu(menuName = "Messages/Got UTC Time", fileName = "GotUTCTimeMessage")]
    public class GotUTCTimeMessageGenerator : MessageGeneratorNoParameters<GotUTCTimeMessage> {}

    public class GotUTCTimeMessage {
        public static readonly GotUTCTimeMessage instance = new GotUTCTimeMessage();
    }
}
