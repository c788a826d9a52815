/*
 * Sets the body's velocity to the configured vector each time the component is enabled.
 */
using UnityEngine;

namespace Zaltarex.Gameplay
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BodyVelocitySetter : MonoBehaviour
    {
        public Vector2 velocity;

        protected void OnEnable()
        {
            var body = GetComponent<Rigidbody2D>();
            body.velocity = velocity;
        }
    }
}
