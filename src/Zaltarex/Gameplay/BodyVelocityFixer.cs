/*
 * Every interval seconds, pulls the body's whole velocity a lerp fraction toward the target
 * vector.
 */
using UnityEngine;

namespace Zaltarex.Gameplay
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BodyVelocityFixer : MonoBehaviour
    {
        public Vector2 velocity;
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
            // nextUpdate starts at zero, so the first physics step applies the pull, and with an
            // interval of 0 every step does.
            if(nextUpdate > Time.time)  return;

            body.velocity = Vector2.Lerp(body.velocity, velocity, lerp);

            nextUpdate = Time.time + interval;
        }


    }
}
