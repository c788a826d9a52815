using UnityEngine;

namespace Zaltarex.Gameplay
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BodyRotator2D : MonoBehaviour
    {
        public float speed;

        private Rigidbody2D body;

        protected void Awake()
        {
            body = GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// Rotates once per physics step by the step's time, so each MoveRotation starts from the
        /// angle the last one reached.
        /// </summary>
        protected void FixedUpdate()
        {
            // Speed is degrees per second.
            body.MoveRotation(body.rotation + speed * Time.fixedDeltaTime);
        }
    }
}
