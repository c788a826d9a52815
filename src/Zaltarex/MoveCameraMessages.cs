/*
 * Camera movement message types, each paired with a ScriptableObject generator asset that can be
 * created from the asset menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Zaltarex {
    [CreateAssetMenu(menuName = "Hopeless/Messages/Move Camera To Default", fileName = "MoveCameraToDefaultMessage")]
    public class MoveCameraToDefaultMessageGenerator : MessageGeneratorNoParameters<MoveCameraToDefaultMessage> {}


    public class MoveCameraToDefaultMessage {
        /// <summary>
        /// Carries no data, so one shared instance serves every dispatch.
        /// </summary>
        public static readonly MoveCameraToDefaultMessage instance = new MoveCameraToDefaultMessage();
    }

    [CreateAssetMenu(menuName = "Hopeless/Messages/Move Camera To Screen Percent", fileName = "MoveCameraToScreenPercentMessage")]
    public class MoveCameraToScreenPercentMessageGenerator : MessageGeneratorBase<MoveCameraToScreenPercentMessage> {
        /// <summary>
        /// Set in the inspector and passed into a fresh message on every New call.
        /// </summary>
        [SerializeField] private Vector2 targetScreenPercent;
        public override object New() {
            return new MoveCameraToScreenPercentMessage(targetScreenPercent);
        }
    }

    public class MoveCameraToScreenPercentMessage {
        /// <summary>
        /// Copied from the generator asset when the message is created.
        /// </summary>
        public Vector2 targetScreenPercent;
        public MoveCameraToScreenPercentMessage(Vector2 targetScreenPercent) {
            this.targetScreenPercent = targetScreenPercent;
        }
    }
}
