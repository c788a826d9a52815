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
        /// Rotates in Update by frame time, so each MoveRotation is applied at the next physics
        /// step.
        /// </summary>
        protected void Update()
        {
            // Speed is degrees per second.
            body.MoveRotation(body.rotation + speed * Time.deltaTime);
        }
    }
}
