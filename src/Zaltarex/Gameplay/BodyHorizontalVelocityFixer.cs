/*
 * Every interval seconds, moves the body's horizontal velocity a lerp fraction toward the target
 * and leaves vertical speed unchanged.
 */
using UnityEngine;

namespace Zaltarex.Gameplay
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BodyHorizontalVelocityFixer : MonoBehaviour 
    {
        public float velocity;
        public float interval;
        public float lerp;

        private Rigidbody2D body;
        private float nextUpdate;

        protected void Awake()
        {
            body = GetComponent<Rigidbody2D>();
        }

        protected void FixedUpdate()
        {
            if(nextUpdate > Time.time)  return;

            var vel = body.velocity;
            // Mathf.Lerp clamps lerp to the range 0 to 1. With x at 10, a target of 0 and lerp
            // 0.5, x becomes 5.
            vel.x = Mathf.Lerp(body.velocity.x, velocity, lerp);
            body.velocity = vel;

            nextUpdate = Time.time + interval;
        }
    }
}
