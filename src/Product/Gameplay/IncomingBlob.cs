/*
 * Runs a pooled blob walking in from a screen edge. It joins the group when it gets near the
 * centre or touches a blob, or it dies when shot; a bubble gives it a second hit point. Activate
 * chooses the skin and animations from the entry edge and subscribes to Spine's End event. Die
 * leaves the object on screen until its die animation ends, while JoinGroup returns it to the pool
 * at once. Blob calls Hit from its shots and JoinGroup from its collisions.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.Collections;
using Zaltarex.Utils;
using Zaltarex.GameState;
using Zaltarex.Gameplay;
using Zaltarex.Audio;

namespace Product.Gameplay {
    [RequireComponent(typeof(SkeletonMultiAnimationPlayer), typeof(Incoming))]
    public class IncomingBlob: MonoBehaviour, IPoolable {

        private static readonly Vector2 BLOOD_SPATTER_OFFSET = new Vector2(0, 0.5f);
        private const float HIT_FORCE = 0.5f;

        public bool destroyed;
        public bool withHeadlight;
        public bool withBubble;
        public bool isThin;
        public Weapon weapon = Weapon.Gun;

        /// <summary>
        /// Set when a bubble hit lands and cleared in the next Update, so the rays of one shot
        /// cannot take both hit points in the same frame.
        /// </summary>
        private bool hit;
        private int hp;

        private SkeletonMultiAnimationPlayer animationPlayer;
        private Incoming incomingComponent;
        private string walkSequence;
        private string dieSequence;

        protected void Awake() {
            this.animationPlayer = GetComponent<SkeletonMultiAnimationPlayer>();
            this.incomingComponent = GetComponent<Incoming>();
        }

        public void ReturnSelf() {
            if (this.animationPlayer && this.animationPlayer.skeletonAnimation) {
                this.animationPlayer.skeletonAnimation.state.End -= OnAnimationEnd;
            }
            transform.position = Game.OFFSCREEN_POSITION;
            this.gameObject.SetActive(false);
            GameImpl.instance.incomingBlobs.RemoveIfContains(this);
        }

        /// <summary>
        /// Once destroyed, the end of the die sequence returns the object to the pool. Before that,
        /// an animation ending on track 1, where the bubble pop plays, clears the bubble.
        /// </summary>
        private void OnAnimationEnd(Spine.AnimationState state, int trackIndex) {
            if (destroyed) {
                string animation = state.GetCurrent(trackIndex).Animation.Name;
                if (animation == dieSequence) {
                    ReturnSelf();
                }
            } else {
                if (trackIndex == 1) {
                    withBubble = false;
                    this.animationPlayer.skeletonAnimation.skeleton.FindSlot("Bubble00").A = 0;
                }
            }
        }

        /// <summary>
        /// Incoming.Activate reads the position first; the rest follow in the order weapon (boxed
        /// int), headlight, bubble, thin, each defaulting when absent.
        /// </summary>
        public int Activate(params object[] activateParams) {
            int i = this.incomingComponent.Activate(activateParams);
            weapon = Weapon.Gun;
            withHeadlight = false;
            withBubble = false;
            isThin = false;
            if (activateParams.Length > i)
                weapon = (Weapon)(int)activateParams[i++];
            if (activateParams.Length > i)
                withHeadlight = (bool)activateParams[i++];
            if (activateParams.Length > i)
                withBubble = (bool)activateParams[i++];
            if (activateParams.Length > i)
                isThin = (bool)activateParams[i++];

            destroyed = false;

            // A bubble adds one hit point.
            hp = withBubble ? 2 : 1;

            // The base skin comes from the entry edge, and Right uses the Side skin mirrored. A
            // thin Gun blob entering from the top gets skin "UpT", walk "UpCome" and die "UpDie",
            // because the sequence names are fixed before the suffixes are added.
            string skinKey = "Side";
            bool flip = false;
            switch (Incoming.GetDirection(transform.position)) {
                case Zaltarex.UI.UIMovable.ScreenEdge.Right:
                    flip = true;
                    break;
                case Zaltarex.UI.UIMovable.ScreenEdge.Top:
                    skinKey = "Up";
                    break;
                case Zaltarex.UI.UIMovable.ScreenEdge.Bottom:
                    skinKey = "Down";
                    break;
            }
            dieSequence = skinKey + "Die";
            walkSequence = skinKey + "Come";
            if (weapon != Weapon.Gun)
                skinKey += weapon.ToString();
            if (isThin)
                skinKey += "T";
            this.animationPlayer.skeletonAnimation.skeleton.SetSkin(skinKey);
            this.animationPlayer.skeletonAnimation.skeleton.SetToSetupPose();
            this.animationPlayer.SetAnimation(walkSequence, false, 0);

            // Only the sign of the x scale changes, so a flipped object reused for another edge is
            // set back correctly.
            Vector3 localScale = transform.localScale;
            if (flip)
                localScale.x = -Mathf.Abs(localScale.x);
            else
                localScale.x = Mathf.Abs(localScale.x);
            transform.localScale = localScale;

            GameImpl.instance.incomingBlobs.Add(this);
            this.animationPlayer.skeletonAnimation.state.End += OnAnimationEnd;
            return i;
        }

        /// <summary>
        /// The destroyed guard ensures the join and its notification happen only once.
        /// </summary>
        public void JoinGroup() {
            if (destroyed)
                return;
            destroyed = true;
            incomingComponent.Disable();
            GameImpl.instance.incomingBlobs.Remove(this);
            GameImpl.instance.OnBlobJoined(this);
            ReturnSelf();
        }

        /// <summary>
        /// Returns true only when this hit kills. A bubble hit stops the blob, plays the pop on
        /// track 1 and returns false, while instant-kill weapons skip the bubble. Hits are ignored
        /// once the blob is destroyed or was already hit this frame.
        /// </summary>
        public bool Hit(Weapon weapon = Weapon.None) {
            if (destroyed || hit)
                return false;
            hp--;
            if (WeaponStats.HasInstantKill(weapon))
                hp = 0;
            incomingComponent.Stop();
            if (hp <= 0) {
                Die();
                return true;
            } else {
                hit = true;
                AudioManager.PlayClip(GameImpl.instance.bubblePopSound);
                this.animationPlayer.SetAnimation("BubblePop", false, 1);
                return false;
            }
        }

        /// <summary>
        /// The blob stays in place for its die animation, and OnAnimationEnd then returns it to the
        /// pool. The spatter angle follows the walking direction.
        /// </summary>
        public void Die() {
            if (destroyed)
                return;
            destroyed = true;
            incomingComponent.Disable();
            float angle = MathsUtils.GetAngle(incomingComponent.direction);
            GameImpl.instance.PlayBloodSpatter((Vector2)transform.position + BLOOD_SPATTER_OFFSET, angle);
            this.animationPlayer.SetAnimation(dieSequence, false, 0);
            GameImpl.instance.incomingBlobs.Remove(this);
        }

        protected void Update() {
            if (destroyed)
                return;

            hit = false;

            // Coming within about 0.71 units of the origin counts as joining.
            if (((Vector2)transform.position).sqrMagnitude < 0.5f) {
                JoinGroup();
            }
        }

        /// <summary>
        /// Reapplied every frame after Update, so an animation that keys these slots cannot show a
        /// spent bubble or a headlight this blob does not have.
        /// </summary>
        private void LateUpdate() {
            if (!withBubble) {
                this.animationPlayer.skeletonAnimation.skeleton.FindSlot("Bubble00").A = 0;
            }
            if (!withHeadlight) {
                this.animationPlayer.skeletonAnimation.skeleton.FindSlot("FlashLight").A = 0;
                this.animationPlayer.skeletonAnimation.skeleton.FindSlot("FlashLight1").A = 0;
            }
        }

    }

}
