/*
 * Moves an approaching object toward the world origin at up to VELOCITY, and a static flag freezes
 * all of them at once.
 */
using UnityEngine;
using Zaltarex.Utils;
using Zaltarex.Gameplay;

namespace Product.Gameplay {
    [RequireComponent(typeof(Collider2D), typeof(Rigidbody2D))]
    public class Incoming: MonoBehaviour {

        public const float VELOCITY = 3;

        public static bool moving = true;

        public Vector2 direction;

        private Rigidbody2D body;
        private Collider2D[] colliderComponents;

        /// <summary>
        /// The bands are uneven: from 135 round through ±180 to -145 is Left, above 45 is Top,
        /// below -35 is Bottom, and the rest is Right; 140 gives Left and 40 gives Right.
        /// </summary>
        public static Zaltarex.UI.UIMovable.ScreenEdge GetDirection(Vector2 position) {
            float angle = MathsUtils.GetAngle(position);
            if (angle >= 135 || angle <= -145)
                return Zaltarex.UI.UIMovable.ScreenEdge.Left;
            else if (angle > 45)
                return Zaltarex.UI.UIMovable.ScreenEdge.Top;
            else if (angle < -35)
                return Zaltarex.UI.UIMovable.ScreenEdge.Bottom;
            else
                return Zaltarex.UI.UIMovable.ScreenEdge.Right;
        }

        protected void Awake() {
            this.body = GetComponent<Rigidbody2D>();
            this.colliderComponents = GetComponents<Collider2D>();
        }

        /// <summary>
        /// Reads only the position and returns 1, so callers read their own parameters after it.
        /// direction points outward, hence the negated velocity.
        /// </summary>
        public int Activate(params object[] activateParams) {
            int i = 0;
            Vector2 pos = (Vector2)activateParams[i++];
            transform.position = pos;
            direction = pos.normalized;
            foreach(var c in colliderComponents)
                c.enabled = true;
            this.enabled = true;
            this.gameObject.SetActive(true);
            this.body.velocity = -direction * VELOCITY;
            return i;
        }

        public void Disable() {
            foreach(var c in colliderComponents)
                c.enabled = false;
            this.enabled = false;
        }

        /// <summary>
        /// Zeroes velocity once; while moving is true, Update accelerates it back toward the origin
        /// from the next frame.
        /// </summary>
        public void Stop() {
            this.body.velocity = Vector2.zero;
        }

        protected void Update() {
            if (!moving)
                this.body.velocity = Vector2.zero;
            else {
                // Accelerates inward by VELOCITY per second, capped at VELOCITY.
                this.body.velocity += -direction * VELOCITY * Time.deltaTime;
                this.body.velocity = Vector2.ClampMagnitude(this.body.velocity, VELOCITY);
            }
        }

    }

}
