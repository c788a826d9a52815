/*
 * Runs one pooled blob near the world origin. Activate sets up its skin, lights and optional
 * bubble. Shoot casts rays that hit monsters and incoming friends, and collisions let a monster
 * eat it, make a friend join, or record a touching neighbour. A stress value rises with shots,
 * misses, friendly fire and neighbours' actions, decays over time, dims the sprite, and at
 * STRESS_MAX makes it kill itself. Behaviour runs through shared singleton State objects whose
 * EnterState calls the old state's ExitState; most states refuse entry once destroyed is set, and
 * the eaten, Saved and Suiciding paths all end in ReturnSelf.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.Collections;
using Zaltarex.Utils;
using Zaltarex.GameState;
using Zaltarex.Gameplay;
using Zaltarex.Audio;

namespace Product.Gameplay {
    [RequireComponent(typeof(SkeletonSingleAnimationPlayer), typeof(RandomCircleCollider), typeof(Rigidbody2D))]
    public class Blob: MonoBehaviour, IPoolable {

        /// <summary>
        /// Stress scale: Update makes the blob suicide at STRESS_MAX or above, dims the sprite
        /// above STRESS_DIM_START, and Standing picks its idle animation from the LEVEL2 and LEVEL3
        /// thresholds.
        /// </summary>
        const float STRESS_MAX = 100;
        const float STRESS_DIM_START = 10;
        const float STRESS_LEVEL2 = 30;
        const float STRESS_LEVEL3 = 70;
        const float COMPLETE_RELAX_TIME = 20;
        /// <summary>
        /// The gains below are multiplied by stressGainFactor when applied; the flat monster-kill
        /// relief and the two percentages are not.
        /// </summary>
        const float STRESS_SELF_SHOOT = 5;
        const float STRESS_SELF_SHOOT_WITH_NO_NEIGHBORS = 3;
        const float STRESS_SELF_SHOOT_FRIEND = 80;
        const float STRESS_SELF_HIT_MONSTER = 10;
        const float STRESS_NEIGHBOR_SHOT = 10;    
        const float STRESS_NEIGHBOR_DIED = 40;
        const float RELAX_HIT_MONSTER_PERCENT = 0.2f;
        const float STRESS_HIT_FRIEND_PERCENT = 0.5f;
        /// <summary>
        /// Linear decay in Update; from 50 stress with nothing else happening, the blob reaches 0
        /// after 10 seconds.
        /// </summary>
        const float RELAX_PER_SEC = 5;

        const float SHOT_EFFECT_DISTANCE_FROM_BLOB = 2;
        /// <summary>
        /// Fixed up-left aim for the delayed suicide shot effect, with the blood spatter placed at
        /// the offset below from the blob.
        /// </summary>
        static readonly Vector2 SUICIDE_SHOT_DIRECTION = new Vector2(-1, 1).normalized;
        static readonly Vector2 SUICIDE_BLOOD_SPATTER_OFFSET = new Vector2(-0.027f, 0.673f);
        const float MIN_LIGHT = 0.35f;
        const float SUICIDE_LIGHT = 0.75f;
        const float SUICIDE_SHOT_TIME_IN_SEC = 0.7f;
        const float SUICIDE_SHOT_ANGLE = 145;
        const float SUICIDE_BLOOD_SPATTER_ANGLE = 155;

        const float BUBBLE_RADIUS = 0.8f;
        const float THIN_BLOB_SCALE = 0.55f;
        const float HEADLIGHT_GLOW_SCALE = 1.75f;
        const float THIN_BLOB_GLOW_SCALE = 0.68f;

        static readonly Vector2 SHOT_OFFSET = new Vector2(0, 0.3f);

        /// <summary>
        /// One result buffer shared by every blob's raycasts; it caps each ray at five hits and is
        /// read right after the cast that filled it.
        /// </summary>
        private static RaycastHit2D[] hits = new RaycastHit2D[5];

        /// <summary>
        /// Global multiplier on stress gains for all blobs; reliefs are not scaled.
        /// </summary>
        public static float stressGainFactor = 1;

        public bool isShooting { get {return state == Shooting.state;} }

        /// <summary>
        /// Shots only see colliders on the "Incoming" layer, and CheckShotHits then sorts them by
        /// tag.
        /// </summary>
        private static int shotsHitMask;

        public SpriteRenderer glow;

        public Weapon weapon = Weapon.Gun;

        /// <summary>
        /// Starts at STRESS_SELF_SHOOT and Activate resets it to that value.
        /// </summary>
        public float stress = STRESS_SELF_SHOOT;
        /// <summary>
        /// Set when the blob leaves play (eaten, saved or suiciding); it halts Update, most state
        /// entries and most collision handling until Activate clears it.
        /// </summary>
        public bool destroyed;
        /// <summary>
        /// While true, a monster contact spends the bubble instead of eating the blob.
        /// </summary>
        private bool withBubble;
        private bool isThin;
        /// <summary>Monsters killed by the shot in progress, across all its rays.</summary>
        private int killsInShot;

        /// <summary>
        /// The State classes hold no per-blob data, so one shared instance of each serves every
        /// blob.
        /// </summary>
        private State state;
        private SkeletonSingleAnimationPlayer animationPlayer;
        /// <summary>
        /// Blobs in contact, kept up to date by the collision callbacks; they take stress from this
        /// blob's misses and its ripples.
        /// </summary>
        private OrderedSet<Blob> neighbors = new OrderedSet<Blob>();
        private RandomCircleCollider randomCollider;
        private Collider2D colliderComponent;
        private Rigidbody2D body;

        protected void Awake() {
            // Static, so every Awake writes the same value again.
            shotsHitMask = 1 << LayerMask.NameToLayer("Incoming");
            this.animationPlayer = GetComponent<SkeletonSingleAnimationPlayer>();
            this.randomCollider = GetComponent<RandomCircleCollider>();
            this.colliderComponent = GetComponent<Collider2D>();
            this.body = GetComponent<Rigidbody2D>();
            // Set directly with no EnterState, so no animation starts here; Activate enters
            // Jumping properly.
            this.state = Jumping.state;
        }

        /// <summary>
        /// Handler for Spine's End event; the current state interprets the finished animation and
        /// returns the next state.
        /// </summary>
        private void OnAnimationEnd(Spine.AnimationState animationState, int trackIndex) {
            string animation = animationState.GetCurrent(trackIndex).Animation.Name;
            this.state = this.state.OnAnimationEnd(this, animation);
        }

        /// <summary>
        /// Undoes Activate. It unsubscribes the End handler so pool reuse does not add a second
        /// subscription, parks the blob offscreen, deactivates it and drops it from ShootingBlobs.
        /// </summary>
        public void ReturnSelf() {
            if (this.animationPlayer && this.animationPlayer.skeletonAnimation) {
                this.animationPlayer.skeletonAnimation.state.End -= OnAnimationEnd;
            }
            transform.position = Game.OFFSCREEN_POSITION;
            this.gameObject.SetActive(false);
            ShootingBlobs.instance.RemoveIfContains(this);
        }

        /// <summary>
        /// Reads parameters by position: position, weapon (boxed as an int), headlight, bubble,
        /// thin, emergency. Any missing trailing parameters keep their defaults, and the return
        /// value is how many were read.
        /// </summary>
        public int Activate(params object[] activateParams) {
            weapon = Weapon.Gun;
            int i = 0;
            Vector2 pos = (Vector2)activateParams[i++];
            if (activateParams.Length > i)
                weapon = (Weapon)(int)activateParams[i++];
            bool withHeadlight = false;
            if (activateParams.Length > i)
                withHeadlight = (bool)activateParams[i++];
            withBubble = false;
            if (activateParams.Length > i)
                withBubble = (bool)activateParams[i++];
            isThin = false;
            if (activateParams.Length > i)
                isThin = (bool)activateParams[i++];
            bool isEmergency = false;
            if (activateParams.Length > i)
                isEmergency = (bool)activateParams[i++];

            // The pooled object may still carry stress, the destroyed flag and neighbours from a
            // previous life, so these are reset here.
            stress = STRESS_SELF_SHOOT;
            destroyed = false;
            neighbors.Clear();

            this.colliderComponent.enabled = true;
            this.glow.enabled = true;

            // The skin name is "Blob", plus the weapon name unless the weapon is Gun, plus "T"
            // when thin; a thin Gun blob uses "BlobT".
            string skinKey = "Blob";
            if (weapon != Weapon.Gun)
                skinKey += weapon.ToString();
            if (isThin)
                skinKey += "T";
            this.animationPlayer.skeletonAnimation.skeleton.SetSkin(skinKey);
            // The slot alpha changes below must come after this, because resetting to the setup
            // pose also resets slot colours.
            this.animationPlayer.skeletonAnimation.skeleton.SetToSetupPose();

            // An emergency blob shows its EmergencyBlob slot and never gets the headlight,
            // whatever was passed.
            if (isEmergency) {
                withHeadlight = false;
                this.animationPlayer.skeletonAnimation.skeleton.FindSlot("EmergencyBlob").A = 1;
            } else {
                this.animationPlayer.skeletonAnimation.skeleton.FindSlot("EmergencyBlob").A = 0;
            }
            // The glow factors multiply: a thin blob with a headlight gets 1.75 × 0.68 = 1.19.
            Vector3 glowScale = Vector3.one;
            if (withHeadlight) {
                this.animationPlayer.skeletonAnimation.skeleton.FindSlot("FlashLight").A = 1;
                this.animationPlayer.skeletonAnimation.skeleton.FindSlot("FlashLight1").A = 1;
                glowScale *= HEADLIGHT_GLOW_SCALE;
            } else {
                this.animationPlayer.skeletonAnimation.skeleton.FindSlot("FlashLight").A = 0;
                this.animationPlayer.skeletonAnimation.skeleton.FindSlot("FlashLight1").A = 0;
            }
            if (isThin) {
                glowScale *= THIN_BLOB_GLOW_SCALE;
            }
            this.glow.transform.localScale = glowScale;

            // Entering Jumping before `destroyed` was cleared would be refused, so the reset above
            // must come first; the bubble comes after, so the previous state's exit (a bubble
            // pop's) cannot take the new bubble off.
            this.state = Jumping.state.EnterState(this);
            // A bubble is shown through slot alpha and a larger collider radius; without one,
            // RemoveBubble sets the plain or thin collider scale.
            if (withBubble) {
                this.animationPlayer.skeletonAnimation.skeleton.FindSlot("Bubble00").A = 1;
                this.randomCollider.SetRadius(BUBBLE_RADIUS);
            } else {
                RemoveBubble();
            }

            transform.position = pos;
            // Registers the blob with ShootingBlobs; ReturnSelf and Suiciding take it off again.
            ShootingBlobs.instance.Add(this);
            this.animationPlayer.skeletonAnimation.state.End += OnAnimationEnd;
            return i;
        }

        /// <summary>
        /// target is used only as a direction, through its normalised value. Stress grows by 5 per
        /// shot and by 3 more when no neighbour touches the blob, both times stressGainFactor; from
        /// the starting 5, a lone blob reaches 13.
        /// </summary>
        public void Shoot(Vector2 target) {
            Vector2 direction = target.normalized;

            stress += STRESS_SELF_SHOOT * stressGainFactor;
            if (neighbors.Count == 0) {
                stress += STRESS_SELF_SHOOT_WITH_NO_NEIGHBORS * stressGainFactor;
            }

            // Cutting a bubble pop short removes the bubble before the shot animation takes over.
            if (this.state == BubblePop.state) {
                BubblePop.state.ExitState(this);
            }

            // This entry is refused on a destroyed blob; the state then stays as it was, but the
            // shot below still runs.
            this.state = Shooting.state.EnterState(this);

            // Picks the shot animation from angle bands; 90 falls in the above-65 band and plays
            // ShootUp, while anything between -160 and -115 keeps the ShootDownLeft default.
            string animation = "ShootDownLeft";
            float angle = MathsUtils.GetAngle(direction);
            if (angle > 160 || angle < -160) animation = "ShootLeft";
            else if (angle > 115) animation = "ShootUpLeft";
            else if (angle > 65) animation = "ShootUp";
            else if (angle > 20) animation = "ShootUpRight";
            else if (angle > -20) animation = "ShootRight";
            else if (angle > -65) animation = "ShootDownRight";
            else if (angle > -115) animation = "ShootDown";
            this.animationPlayer.SetAnimation(animation, false, 0);
            PlayShotEffect(direction, angle);

            // Reset before the rays because OnKilledMonster adds to it across all of them.
            killsInShot = 0;
            var hitCount = CheckShotHits(direction);
            // Spread weapons cast two more rays, the aim turned one way and then the other using
            // the same coefficients; their monster hits add to the total.
            if (WeaponStats.HasSpreadShot(weapon)) {
                double sin = 0.3353909099140665;
                double cos = 0.5900362237392549;
                hitCount += CheckShotHits(new Vector2((float)(direction.x * cos - direction.y * sin), (float)(direction.x * sin + direction.y * cos)));
                hitCount += CheckShotHits(new Vector2((float)(direction.x * cos + direction.y * sin), (float)(-direction.x * sin + direction.y * cos)));
            }
            // hitCount counts monsters struck, not kills, so a shot that only hits a friend is
            // treated as a miss: the last-kill time resets and each neighbour gains half of
            // STRESS_NEIGHBOR_SHOT, which is 5 at factor 1.
            if (hitCount == 0) {
                GameImpl.instance.lastKillTime = TimeUtils.ORIGIN;
                foreach (var neighbor in neighbors)
                    neighbor.OnNeighborShoot(0.5f);
            } else if (killsInShot > 1) {
                Social.GameAchievements.GrantDoubleKills();
            }
        }





        /// <summary>
        /// Each See handler enters its state only when not already in it, so repeated calls do not
        /// restart the animation; entry is still refused once the blob is destroyed.
        /// </summary>
        public void OnSeeBlob() {
            if (this.state != SeeBlob.state) {
                this.state = SeeBlob.state.EnterState(this);
            }
        }

        public void OnSeeMonster() {
            if (this.state != SeeMonster.state) {
                this.state = SeeMonster.state.EnterState(this);
            }
        }

        public void OnSeeShadow() {
            if (this.state != SeeShadow.state) {
                this.state = SeeShadow.state.EnterState(this);
            }
        }

        /// <summary>
        /// Entering Saved is unconditional and marks the blob destroyed.
        /// </summary>
        public void OnSaved() {
            this.state = Saved.state.EnterState(this);
        }

        /// <summary>
        /// The destroyed guard stops a blob from suiciding twice, or after it has been saved or
        /// eaten.
        /// </summary>
        public void Suicide() {
            if (destroyed)
                return;
            this.state = Suiciding.state.EnterState(this);
        }

        /// <summary>
        /// Hides the bubble and restores the collider scale that matches the body size.
        /// </summary>
        private void RemoveBubble() {
            this.animationPlayer.skeletonAnimation.skeleton.FindSlot("Bubble00").A = 0;
            if (isThin) {
                randomCollider.SetScale(THIN_BLOB_SCALE);
            } else {
                randomCollider.SetScale(1);
            }
        }

        /// <summary>
        /// A missed shot calls this on each neighbour with scale 0.5, which gives 10 × 0.5 = 5
        /// stress at factor 1.
        /// </summary>
        private void OnNeighborShoot(float stressAffectScale) {
            stress += STRESS_NEIGHBOR_SHOT * stressAffectScale * stressGainFactor;
        }

        /// <summary>
        /// Multiplies stress by 1 - percent, then passes half the percent to each neighbour with
        /// one fewer bounce. With 0.2 and bounce 3, this blob loses 20%, its neighbours 10% and
        /// theirs 5%, and that last ring includes this blob again. A negative percent raises stress
        /// the same way.
        /// </summary>
        private void RippleRelax(float percent, int bounce = 3) {
            stress *= 1 - percent;
            if (bounce <= 1)
                return;
            foreach (var neighbor in neighbors)
                neighbor.RippleRelax(percent / 2, bounce - 1);
        }

        /// <summary>
        /// Single-blob relief with no ripple.
        /// </summary>
        public void Relax(float percent) {
            stress *= 1 - percent;
        }

        /// <summary>
        /// Casts one ray from the blob; weapons without multiple kills use only the first of up to
        /// five results. Targets are hit by their tag, and the return value counts monsters struck
        /// whether or not they died.
        /// </summary>
        private int CheckShotHits(Vector2 direction) {
            int hitCount = Physics2D.RaycastNonAlloc(transform.position, direction, hits, Mathf.Infinity, shotsHitMask);
            if (hitCount > 1 && !WeaponStats.HasMultipleKills(weapon))
                hitCount = 1;
            int hitMonsterCount = 0;
            for (int hitIndex = 0; hitIndex < hitCount; ++hitIndex) {
                var hitObject = hits[hitIndex].collider.gameObject;
                if (hitObject.tag == "Monster") {
                    hitMonsterCount ++;
                    var monster = hitObject.GetComponent<Monster>();
                    if (monster.Hit(weapon))
                        OnKilledMonster(monster);
                } else if (hitObject.tag == "Friend") {
                    var friend = hitObject.GetComponent<IncomingBlob>();
                    if (friend.Hit(weapon))
                        OnKilledFriend();
                }
            }
            return hitMonsterCount;
        }

        /// <summary>
        /// From 40 stress, the ripple gives 32 and the flat cut then gives 22, never below 0.
        /// </summary>
        private void OnKilledMonster(Monster monster) {
            killsInShot++;
            RippleRelax(RELAX_HIT_MONSTER_PERCENT, 3);
            stress = Mathf.Max(stress - STRESS_SELF_HIT_MONSTER, 0);
            GameImpl.instance.OnMonsterKilled(monster);
        }

        /// <summary>
        /// The negative ripple raises stress to 150% here, 125% on neighbours and 112.5% one ring
        /// further, then 80 × factor is added. A blob at 20 with no neighbours goes to 30, then
        /// 110, and suicides on its next Update.
        /// </summary>
        private void OnKilledFriend() {
            RippleRelax(-STRESS_HIT_FRIEND_PERCENT, 3);
            stress += STRESS_SELF_SHOOT_FRIEND * stressGainFactor;
            GameImpl.instance.OnFriendlyFire();
        }

        /// <summary>
        /// Places the muzzle effect 2 units along the shot direction, raised by SHOT_OFFSET.
        /// </summary>
        private void PlayShotEffect(Vector2 direction, float angle) {
            Vector2 blobPos = transform.position;
            GameImpl.instance.PlayShotEffectAndSound(weapon, blobPos + direction * SHOT_EFFECT_DISTANCE_FROM_BLOB + SHOT_OFFSET, angle);
        }

        /// <summary>
        /// After destruction only a suiciding blob still handles contacts, and then only the Friend
        /// branch acts, because the other two branches check destroyed again.
        /// </summary>
        protected void OnCollisionEnter2D(Collision2D collision) {
            if (destroyed && this.state != Suiciding.state)
                return;
            var collisionObject = collision.collider.gameObject;
            if (collisionObject.tag == "Monster") {
                if (destroyed)
                    return;
                var monster = collisionObject.GetComponent<Monster>();
                // The bubble absorbs the contact: the monster takes a weaponless hit, the bubble
                // is spent and the blob survives in BubblePop.
                if (withBubble) {
                    monster.Hit(Weapon.None);
                    withBubble = false;
                    this.state = BubblePop.state.EnterState(this);
                    return;
                }
                // Without a bubble, the monster eats the blob and it leaves play at once.
                monster.Eat();
                GameImpl.instance.OnBlobTaken(this);
                destroyed = true;
                ReturnSelf();
            } else if (collisionObject.tag == "Blob") {
                if (destroyed)
                    return;
                var blob = collisionObject.GetComponent<Blob>();
                // neighbors is a set, so repeated contacts with the same blob add it only once.
                neighbors.AddIfNotContains(blob);
            } else if (collisionObject.tag == "Friend") {
                var friend = collisionObject.GetComponent<IncomingBlob>();
                // A friend that touches the group joins it, even during this blob's suicide.
                friend.JoinGroup();
            }
        }
        /// <summary>
        /// When contact ends, the neighbour is dropped and the velocity is halved.
        /// </summary>
        protected void OnCollisionExit2D(Collision2D collision) {
            if (destroyed)
                return;
            var collisionObject = collision.collider.gameObject;
            if (collisionObject.tag == "Blob") {
                var blob = collisionObject.GetComponent<Blob>();
                neighbors.RemoveIfContains(blob);
                body.velocity *= 0.5f;//we are too close to each other
            }
        }

        /// <summary>
        /// Each frame runs the suicide check, the state update, stress decay, lighting and steering
        /// toward the origin; a destroyed blob skips all of it.
        /// </summary>
        protected void Update() {
            if (destroyed)
                return;

            // Checked before decay, so stress pushed to 100 by a shot or a ripple triggers suicide
            // on the next frame.
            if (stress >= STRESS_MAX) {
                Suicide();
                return;
            }

            this.state = this.state.Update(this);

            stress = Mathf.Max(0, stress - RELAX_PER_SEC * Time.deltaTime);
            float lightAmount = 1;
            if (stress > STRESS_DIM_START) {
                // Dims linearly from full light at 10 stress to MIN_LIGHT at 100. At 55 stress,
                // light is 1 - 0.65 × 0.5 = 0.675 and glow alpha is 0.675 × 0.5 + 0.5 ≈ 0.84.
                lightAmount = Mathf.Lerp(1, MIN_LIGHT, (stress - STRESS_DIM_START) / (STRESS_MAX - STRESS_DIM_START));
            }
            this.animationPlayer.skeletonAnimation.skeleton.R = lightAmount;
            this.animationPlayer.skeletonAnimation.skeleton.G = lightAmount;
            this.animationPlayer.skeletonAnimation.skeleton.B = lightAmount;
            var glowColor = glow.color;
            glowColor.a = lightAmount * .5f + 0.5f;
            glow.color = glowColor;
            
            //academical calculation of the "force" and correcting movement to move towards the center
            Vector2 pos = transform.position;
            // Away from the origin, an outward speed above 0.3 × distance is cut back. A pull of
            // twice the jittered position, capped at 400, then draws the blob toward the centre.
            // Within about 0.32 units of the origin, velocity is damped to 10% instead.
            if (pos.sqrMagnitude > 0.1f) {
                float v = Vector2.Dot(body.velocity, pos) / pos.sqrMagnitude;//this is "force" a
                if (v > 0.3f) {
                    body.velocity -= pos.normalized * (v * 0.9f);
                }
                pos += Random.insideUnitCircle * 0.5f;
                body.AddForce(Vector2.ClampMagnitude(-pos * 2, 400));
            } else {
                body.velocity *= 0.1f;
            }
        }

        /// <summary>
        /// EnterState exits the current state, stores itself on the blob and returns itself; the
        /// other default hooks leave the state unchanged.
        /// </summary>
        abstract class State {

            protected State(){}

            public virtual State OnAnimationEnd(Blob blob, string animation) {
                return this;
            }

            public virtual State EnterState(Blob blob) {
                blob.state.ExitState(blob);
                blob.state = this;
                return this;
            }

            public virtual void ExitState(Blob blob) {}

            public virtual State Update(Blob blob) {
                return this;
            }

        }

        /// <summary>
        /// Plays its animation once; when that animation ends, the blob returns to Standing.
        /// </summary>
        abstract class AnimatedState: State {

            public AnimatedState(string animation) {
                this.animation = animation;
            }

            private string animation;

            public override State OnAnimationEnd(Blob blob, string animation) {
                if (animation == this.animation) {
                    ExitState(blob);
                    return Standing.state.EnterState(blob);
                }
                return this;
            }

            public override State EnterState(Blob blob) {
                base.EnterState(blob);
                blob.animationPlayer.SetAnimation(this.animation, false, 0);
                return this;
            }

        }

        /// <summary>
        /// Loops its animation and has no end of its own; it lasts until another state is entered.
        /// </summary>
        abstract class LoopingAnimatedState: State {

            public LoopingAnimatedState(string animation) {
                this.animation = animation;
            }

            private string animation;

            public override State EnterState(Blob blob) {
                base.EnterState(blob);
                blob.animationPlayer.SetAnimation(this.animation, true, 0);
                return this;
            }

        }

        /// <summary>
        /// Idle state: each frame it chooses Stress3 from 70 stress, Stress2 from 30, and Stress1
        /// below that.
        /// </summary>
        class Standing: State {

            public Standing() {}

            public static Standing state = new Standing();

            public override State Update(Blob blob) {
                if (blob.stress >= STRESS_LEVEL3) {
                    blob.animationPlayer.SetAnimationIfNotCurrent("Stress3", true);
                } else if (blob.stress >= STRESS_LEVEL2) {
                    blob.animationPlayer.SetAnimationIfNotCurrent("Stress2", true);
                } else {
                    blob.animationPlayer.SetAnimationIfNotCurrent("Stress1", true);
                }
                return this;
            }

            /// <summary>
            /// Like most states, it refuses a destroyed blob by returning the current state, which
            /// callers then store back unchanged.
            /// </summary>
            public override State EnterState(Blob blob) {
                if (blob.destroyed)
                    return blob.state;
                return base.EnterState(blob);
            }

        }

        class Shooting: State {

            public Shooting() {}

            public static Shooting state = new Shooting();

            /// <summary>
            /// The end of any Shoot animation, whichever direction was played, returns the blob to
            /// Standing.
            /// </summary>
            public override State OnAnimationEnd(Blob blob, string animation) {
                if (animation.StartsWith("Shoot")) {
                    return Standing.state.EnterState(blob);
                }
                return this;
            }

            public override State EnterState(Blob blob) {
                if (blob.destroyed)
                    return blob.state;
                return base.EnterState(blob);
            }

        }

        /// <summary>
        /// The blob flies away: it is marked destroyed, loses its collider and glow, and goes back
        /// to the pool when Fly ends.
        /// </summary>
        class Saved: State {

            public Saved() {}

            public static Saved state = new Saved();

            public override State OnAnimationEnd(Blob blob, string animation) {
                if (animation == "Fly") {
                    blob.ReturnSelf();
                }
                return this;
            }

            public override State EnterState(Blob blob) {
                base.EnterState(blob);
                blob.destroyed = true;
                blob.animationPlayer.SetAnimation("Fly", false, 0);
                blob.colliderComponent.enabled = false;
                blob.glow.enabled = false;
                return this;
            }

        }

        /// <summary>
        /// Marks the blob destroyed, removes it from ShootingBlobs and notifies the game. After 0.7
        /// s it plays the shot effect and blood and turns off the glow; the pool return waits for
        /// the Suicide animation to end.
        /// </summary>
        class Suiciding: State {

            public Suiciding() {}

            public static Suiciding state = new Suiciding();

            public override State OnAnimationEnd(Blob blob, string animation) {
                if (animation == "Suicide") {
                    blob.ReturnSelf();
                }
                return this;
            }

            public override State EnterState(Blob blob) {
                base.EnterState(blob);
                blob.destroyed = true;
                blob.animationPlayer.SetAnimation("Suicide", false, 0);
                ShootingBlobs.instance.Remove(blob);
                GameImpl.instance.OnBlobSuicide(blob);
                blob.StartCoroutine(CoroutineUtils.DelaySeconds (() => {
                    blob.PlayShotEffect(SUICIDE_SHOT_DIRECTION, SUICIDE_SHOT_ANGLE);
                    Vector2 blobPos = blob.transform.position;
                    GameImpl.instance.PlayBloodSpatter(blobPos + SUICIDE_BLOOD_SPATTER_OFFSET, SUICIDE_BLOOD_SPATTER_ANGLE);
                    blob.glow.enabled = false;
                }, SUICIDE_SHOT_TIME_IN_SEC));
                // A fixed tint, because Update no longer adjusts colours on a destroyed blob.
                blob.animationPlayer.skeletonAnimation.skeleton.R = SUICIDE_LIGHT;
                blob.animationPlayer.skeletonAnimation.skeleton.G = SUICIDE_LIGHT;
                blob.animationPlayer.skeletonAnimation.skeleton.B = SUICIDE_LIGHT;
                return this;
            }

        }

        /// <summary>
        /// Its exit removes the bubble, whether the animation finishes or another state cuts it
        /// short through EnterState.
        /// </summary>
        class BubblePop: AnimatedState {

            public BubblePop(): base("BubblePop") {}
            
            public static BubblePop state = new BubblePop();

            public override State EnterState(Blob blob) {
                if (blob.destroyed)
                    return blob.state;
                base.EnterState(blob);
                AudioManager.PlayClip (GameImpl.instance.bubblePopSound);
                return this;
            }

            public override void ExitState (Blob blob) {
                blob.RemoveBubble();
            }

        }

        class SeeShadow: LoopingAnimatedState {

            public SeeShadow(): base("Shadow") {}
            
            public static SeeShadow state = new SeeShadow();

            public override State EnterState(Blob blob) {
                if (blob.destroyed)
                    return blob.state;
                return base.EnterState(blob);
            }

        }

        class SeeBlob: AnimatedState {

            public SeeBlob(): base("BlobCome") {}
            
            public static SeeBlob state = new SeeBlob();

            public override State EnterState(Blob blob) {
                if (blob.destroyed)
                    return blob.state;
                return base.EnterState(blob);
            }

        }

        class SeeMonster: AnimatedState {

            public SeeMonster(): base("Monster") {}
            
            public static SeeMonster state = new SeeMonster();

            public override State EnterState(Blob blob) {
                if (blob.destroyed)
                    return blob.state;
                return base.EnterState(blob);
            }

        }

        /// <summary>
        /// Every activation starts here; the Jump animation ends into Standing.
        /// </summary>
        class Jumping: AnimatedState {

            public Jumping(): base("Jump") {}

            public static Jumping state = new Jumping();

            public override State EnterState(Blob blob) {
                if (blob.destroyed)
                    return blob.state;
                return base.EnterState (blob);
            }
        }

    }

}
