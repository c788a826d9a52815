/*
 * Drives one pooled blob. Activate sets its skin, lights, bubble and collider from a loose
 * parameter list and registers it with ShootingBlobs. After that, Update decays stress, dims the
 * skeleton and glow by stress, and pulls the body toward the world origin. Shoot raises stress,
 * raycasts against the Incoming layer and passes hits to monsters or incoming friends; kills relax
 * or stress this blob and, through RippleRelax, its touching neighbors. A state machine of shared
 * singleton states reacts to Spine animation ends, and the Fly and Suicide endings return the blob
 * to the pool through ReturnSelf.
 */
using UnityEngine;
using GameStateNamespace;

[RequireComponent (typeof (SkeletonSingleAnimationPlayer), typeof (RandomCircleCollider), typeof (Rigidbody2D))]
public class Blob : MonoBehaviour, IPoolable {

	/// <summary>
	/// Update triggers Suicide once stress reaches this value, and the dimming lerp spreads the
	/// span above STRESS_DIM_START up to it.
	/// </summary>
	const float STRESS_MAX = 100f;

    const float STRESS_DIM_START = 10f;
    /// <summary>
    /// Standing picks Stress2 from 30 and Stress3 from 70, otherwise Stress1.
    /// </summary>
    const float STRESS_LEVEL2 = 30f;
    const float STRESS_LEVEL3 = 70f;

    const float COMPLETE_RELAX_TIME = 20f;

    /// <summary>
    /// Gains are multiplied by stressGainFactor, while the monster-hit amount is subtracted without
    /// it.
    /// </summary>
    const float STRESS_SELF_SHOOT = 5f;
	const float STRESS_SELF_SHOOT_WITH_NO_NEIGHBORS = 3f;
	const float STRESS_SELF_SHOOT_FRIEND = 80;
    const float STRESS_SELF_HIT_MONSTER = 10f;
    const float STRESS_NEIGHBOR_SHOT = 10f;
    const float STRESS_NEIGHBOR_DIED = 40f;

	/// <summary>
	/// RippleRelax fractions: a monster kill multiplies this blob's stress by 0.8, and a friend
	/// kill passes the negative so stress is multiplied by 1.5.
	/// </summary>
	const float RELAX_HIT_MONSTER_PERCENT = 0.2f;
	const float STRESS_HIT_FRIEND_PERCENT = 0.5f;

	const float SHOT_EFFECT_DISTANCE_FROM_BLOB = 2f;

	const float MIN_LIGHT = 0.35f;
	const float SUICIDE_LIGHT = 0.75f;
    const float SUICIDE_SHOT_TIME_IN_SEC = 0.7f;
    const float SUICIDE_SHOT_ANGLE = 145f;
    const float SUICIDE_BLOOD_SPATTER_ANGLE = 155f;

	const float BUBBLE_RADIUS = 0.8f;
	const float THIN_BLOB_SCALE = 0.55f;
	const float HEADLIGHT_GLOW_SCALE = 1.75f;
	const float THIN_BLOB_GLOW_SCALE = 0.68f;

	readonly static Vector2 SUICIDE_SHOT_DIRECTION = new Vector2(-1f, 1f).normalized;
	readonly static Vector2 SUICIDE_BLOOD_SPATTER_OFFSET = new Vector2(-0.027f, 0.673f);
	readonly static Vector2 SHOT_OFFSET = new Vector2(0f, 0.3f);

	const float RELAX_PER_SEC = 5f;

	public SpriteRenderer glow;
	/// <summary>
	/// Shared by every blob and recomputed in each Awake; it limits shot raycasts to the Incoming
	/// layer.
	/// </summary>
	static int shotsHitMask;

    public GameState.Weapon weapon = GameState.Weapon.Gun;
    public float stress = STRESS_SELF_SHOOT;

	/// <summary>
	/// One static buffer serves all blobs, so a single raycast reports at most five hits;
	/// CheckShotHits reads it right after filling it.
	/// </summary>
	static RaycastHit2D[] hits = new RaycastHit2D[5];
	/// <summary>
	/// Global multiplier on stress gains from shooting, neighbor shots and friendly fire; decay and
	/// relaxing ignore it.
	/// </summary>
	public static float stressGainFactor = 1f;

	public bool destroyed = false;
	bool withBubble = false;
	bool isThin = false;

	/// <summary>
	/// Blobs currently touching this one, kept by collision enter and exit and cleared in Activate;
	/// drives the no-neighbor penalty, shot stress and the relax ripple.
	/// </summary>
	OrderedSet<Blob> neighbors = new OrderedSet<Blob>();

	public bool isShooting { get { return state == Shooting.state; } }

	#region state
	/// <summary>
	/// Each state is a static singleton shared by all blobs, so states keep no per-blob data and
	/// get the blob on every call. EnterState runs the current state's ExitState before switching,
	/// so blob.state must not be null.
	/// </summary>
	abstract class State {
		public virtual State OnAnimationEnd(Blob blob, string animation) { return this; }
		public virtual State EnterState(Blob blob) {
			blob.state.ExitState(blob);
			blob.state = this;
			return this;
		}
		public virtual void ExitState(Blob blob) { }
		public virtual State Update(Blob blob) { return this; }
	}
	abstract class AnimatedState : State {
		string animation;
		public AnimatedState(string animation) {
			this.animation = animation;
		}

		/// <summary>
		/// Only the end of this state's own animation returns to Standing; ends of other animations
		/// on the track are ignored.
		/// </summary>
		public override State OnAnimationEnd(Blob blob, string animation) {
			if (animation == this.animation) {
				ExitState(blob);
				return Standing.state.EnterState(blob);
			}
			return this;
		}
		public override State EnterState(Blob blob) {
			base.EnterState(blob);
			blob.animationPlayer.SetAnimation(animation, false, 0);
			return this;
		}
	}
	abstract class LoopingAnimatedState : State {
		string animation;
		public LoopingAnimatedState(string animation) {
			this.animation = animation;
		}

		public override State EnterState(Blob blob) {
			base.EnterState(blob);
			blob.animationPlayer.SetAnimation(animation, true, 0);
			return this;
		}
	}
	class Standing : State {
		public static Standing state = new Standing();
		/// <summary>
		/// SetAnimationIfNotCurrent keeps a running loop from restarting, and the loop changes as
		/// soon as stress crosses a threshold in either direction.
		/// </summary>
		public override State Update(Blob blob) {
			if (blob.stress >= STRESS_LEVEL3) {
				blob.animationPlayer.SetAnimationIfNotCurrent("Stress3", true, 0);
			} else if (blob.stress >= STRESS_LEVEL2) {
				blob.animationPlayer.SetAnimationIfNotCurrent("Stress2", true, 0);
			} else {
				blob.animationPlayer.SetAnimationIfNotCurrent("Stress1", true, 0);
			}
			return this;
		}
		public override State EnterState(Blob blob) {
			// A destroyed blob keeps its current state, and callers store that same state back, so
			// reactions cannot revive a saved, suiciding or eaten blob.
			if (blob.destroyed) { return blob.state; }
			return base.EnterState(blob);
		}
	}
	class Shooting : State {
		public static Shooting state = new Shooting();

		public override State OnAnimationEnd(Blob blob, string animation) {
			// The end of any of the eight directional Shoot animations returns the blob to
			// Standing.
			if (animation.StartsWith("Shoot")) {
				return Standing.state.EnterState(blob);
			}
			return this;
		}

		public override State EnterState(Blob blob) {
			if (blob.destroyed) { return blob.state; }
			return base.EnterState(blob);
		}
	}
	class Saved : State {
		public static Saved state = new Saved();

		public override State OnAnimationEnd(Blob blob, string animation) {
			if (animation == "Fly") {
				blob.ReturnSelf();
			}
			return this;
		}

		/// <summary>
		/// Marking the blob destroyed stops Update and blocks the guarded states, and the disabled
		/// collider ends contacts while it flies; the Fly end then pools it.
		/// </summary>
		public override State EnterState(Blob blob) {
			base.EnterState(blob);
			blob.destroyed = true;
			blob.animationPlayer.SetAnimation("Fly", false, 0);

			blob.colliderComponent.enabled = false;
			blob.glow.enabled = false;
			return this;
		}
	}
	class Suiciding : State {
		public static Suiciding state = new Suiciding();

		public override State OnAnimationEnd(Blob blob, string animation) {
			if (animation == "Suicide") {
				blob.ReturnSelf();
			}
			return this;
		}

		/// <summary>
		/// Removes the blob from ShootingBlobs at once, then plays the shot effect and blood
		/// spatter and hides the glow after 0.7 seconds. The skeleton keeps a fixed 0.75 tint
		/// because Update skips destroyed blobs.
		/// </summary>
		public override State EnterState(Blob blob) {
			base.EnterState(blob);
			blob.destroyed = true;
			blob.animationPlayer.SetAnimation("Suicide", false, 0);

			ShootingBlobs.instance.Remove(blob);

			Game.instance.OnBlobSuicide(blob);
			blob.StartCoroutine(CoroutineUtils.DelaySeconds(() => {
				blob.PlayShotEffect(SUICIDE_SHOT_DIRECTION, SUICIDE_SHOT_ANGLE);

				Vector2 position = blob.transform.position;
				Game.instance.PlayBloodSpatter(position + SUICIDE_BLOOD_SPATTER_OFFSET, SUICIDE_BLOOD_SPATTER_ANGLE);
				blob.glow.enabled = false;
			}, SUICIDE_SHOT_TIME_IN_SEC));
			blob.animationPlayer.skeletonAnimation.skeleton.R = SUICIDE_LIGHT;
			blob.animationPlayer.skeletonAnimation.skeleton.G = SUICIDE_LIGHT;
			blob.animationPlayer.skeletonAnimation.skeleton.B = SUICIDE_LIGHT;
			return this;
		}
	}
	class BubblePop : AnimatedState {
		public BubblePop() : base("BubblePop") { }
		public static BubblePop state = new BubblePop();

		public override State EnterState(Blob blob) {
			if (blob.destroyed) { return blob.state; }
			base.EnterState(blob);
			AudioManager.PlayClip(Game.instance.bubblePopSound);
			return this;
		}

		/// <summary>
		/// Leaving the pop by any route, shooting included, hides the bubble slot and restores the
		/// normal collider scale.
		/// </summary>
		public override void ExitState(Blob blob) {
			blob.RemoveBubble();
		}
	}
	class SeeShadow : LoopingAnimatedState {
		public SeeShadow() : base("Shadow") { }
		public static SeeShadow state = new SeeShadow();

		public override State EnterState(Blob blob) {
			if (blob.destroyed) { return blob.state; }
			return base.EnterState(blob);
		}
	}
	class SeeBlob : AnimatedState {
		public SeeBlob() : base("BlobCome") { }
		public static SeeBlob state = new SeeBlob();

		public override State EnterState(Blob blob) {
			if (blob.destroyed) { return blob.state; }
			return base.EnterState(blob);
		}
	}
	class SeeMonster : AnimatedState {
		public SeeMonster() : base("Monster") { }
		public static SeeMonster state = new SeeMonster();

		public override State EnterState(Blob blob) {
			if (blob.destroyed) { return blob.state; }
			return base.EnterState(blob);
		}
	}
	class Jumping : AnimatedState {
		public Jumping() : base("Jump") { }
		public static Jumping state = new Jumping();

		public override State EnterState(Blob blob) {
			if (blob.destroyed) { return blob.state; }
			return base.EnterState(blob);
		}
	}

	State state;
	#endregion

	SkeletonSingleAnimationPlayer animationPlayer;
	RandomCircleCollider randomCollider;
	Collider2D colliderComponent;
	Rigidbody2D body;

	void Awake () {
		shotsHitMask = 1 << LayerMask.NameToLayer ("Incoming");
		animationPlayer = GetComponent<SkeletonSingleAnimationPlayer> ();
		randomCollider = GetComponent<RandomCircleCollider> ();
		colliderComponent = GetComponent<Collider2D> ();
		body = GetComponent<Rigidbody2D> ();
		// Assigned without entering, so the first Activate has a non-null state whose exit can
		// run.
		state = Jumping.state;
	}

	void Start () {
		// Each animation end on the skeleton's state goes to the current state, which may hand
		// back a new one.
		animationPlayer.skeletonAnimation.state.End += OnAnimationEnd;
	}

	void OnAnimationEnd(Spine.AnimationState animationState, int trackIndex) {
		// Reads the name of the entry still current on the track that ended; states compare
		// against this name.
		string animation = animationState.GetCurrent (trackIndex).Animation.Name;
		state = state.OnAnimationEnd (this, animation);
	}

	/// <summary>
	/// Called when Fly or Suicide ends and when a monster eats the blob; RemoveIfContains tolerates
	/// a blob that Suiciding already removed.
	/// </summary>
	public void ReturnSelf() {
		transform.position = Game.OFFSCREEN_POSITION;
		gameObject.SetActive(false);

		ShootingBlobs.instance.RemoveIfContains(this);
	}

	/// <summary>
	/// activateParams is positional: position first, then optional weapon (read as an int),
	/// withLight, withBubble, isThin and isEmergencyBlob. A shorter list leaves the later values at
	/// Gun and false.
	/// </summary>
	public void Activate(params object[] activateParams) {
		weapon = GameState.Weapon.Gun;
		Vector2 position;
		bool withLight = false;
		withBubble = false;
		isThin = false;
		bool isEmergencyBlob = false;
		
		int index = 0;
		position = (Vector2)activateParams[index++];
		if (activateParams.Length > index) {
			weapon = (GameState.Weapon)(int)activateParams[index++];
		}
		if (activateParams.Length > index) {
			withLight = (bool)activateParams[index++];
		}
		if (activateParams.Length > index) {
			withBubble = (bool)activateParams[index++];
		}
		if (activateParams.Length > index) {
			isThin = (bool)activateParams[index++];
		}
		if (activateParams.Length > index) {
			isEmergencyBlob = (bool)activateParams[index++];
		}

        stress = STRESS_SELF_SHOOT;

		destroyed = false;
		neighbors.Clear();
		colliderComponent.enabled = true;
		glow.enabled = true;

		// A thin blob with the gun uses skin BlobT; another weapon puts its enum name between Blob
		// and the T.
		string skin = "Blob";
		if (weapon != GameState.Weapon.Gun) {
			skin += weapon.ToString ();
		}
		if (isThin) {
			skin += "T";
		}
		animationPlayer.skeletonAnimation.skeleton.SetSkin (skin);

		// The slot alphas below are set after the setup pose, so this reset cannot undo them.
		animationPlayer.skeletonAnimation.skeleton.SetToSetupPose ();
		// An emergency blob never shows the flashlight, whatever withLight says.
		if (isEmergencyBlob) {
			withLight = false;
			animationPlayer.skeletonAnimation.skeleton.FindSlot ("EmergencyBlob").A = 1;
		} else {
			animationPlayer.skeletonAnimation.skeleton.FindSlot ("EmergencyBlob").A = 0;
		}

		// Glow scales multiply: a lit thin blob gets 1.75 × 0.68 = 1.19, an unlit thin one 0.68.
		Vector3 glowScale = Vector3.one;
		if (withLight) {
			animationPlayer.skeletonAnimation.skeleton.FindSlot ("FlashLight").A = 1;
			animationPlayer.skeletonAnimation.skeleton.FindSlot ("FlashLight1").A = 1;
			glowScale *= HEADLIGHT_GLOW_SCALE;
		} else {
			animationPlayer.skeletonAnimation.skeleton.FindSlot ("FlashLight").A = 0;
			animationPlayer.skeletonAnimation.skeleton.FindSlot ("FlashLight1").A = 0;
		}
		if (isThin) {
			glowScale *= THIN_BLOB_GLOW_SCALE;
		}
		glow.transform.localScale = glowScale;

		// The state is reset after the pooled blob's flags are cleared, so Jumping's destroyed
		// check passes, and before the bubble is set up, so the previous state's exit (a bubble
		// pop's) cannot take the new bubble off.
		state = Jumping.state.EnterState (this);

		// A bubble enlarges the collider to radius 0.8; without one, RemoveBubble resets the scale
		// left over from earlier pool use.
		if (withBubble) {
			animationPlayer.skeletonAnimation.skeleton.FindSlot ("Bubble00").A = 1;
			randomCollider.SetRadius (BUBBLE_RADIUS);
		} else {
			RemoveBubble ();
		}

		transform.position = position;
		ShootingBlobs.instance.Add(this);
	}

	/// <summary>
	/// target is normalized as a direction. Each shot adds 5 stress, plus 3 with no neighbors, so a
	/// lone blob at factor 1 goes from 5 to 13.
	/// </summary>
	public void Shoot(Vector2 target) {
		Vector2 direction = target.normalized;
		stress += STRESS_SELF_SHOOT * stressGainFactor;
		if (neighbors.Count == 0) {
			stress += STRESS_SELF_SHOOT_WITH_NO_NEIGHBORS * stressGainFactor;
		}

		if (state == BubblePop.state) {
			BubblePop.state.ExitState (this);
		}
		state = Shooting.state.EnterState (this);

		string animationEnd = "ShootDownLeft";
		// Sectors are tested top down, and angles from -160 to -115 fall through to the
		// ShootDownLeft default; 90 gives ShootUp and -30 gives ShootDownRight.
		float angle = Utils.VectorAngle (direction);
		if (angle > 160f || angle < -160f) animationEnd = "ShootLeft";
		else if (angle > 115f) animationEnd = "ShootUpLeft";
		else if (angle > 65f) animationEnd = "ShootUp";
        else if (angle > 20f) animationEnd = "ShootUpRight";
		else if (angle > -20) animationEnd = "ShootRight";
		else if (angle > -65) animationEnd = "ShootDownRight";
		else if (angle > -115) animationEnd = "ShootDown";

        animationPlayer.SetAnimation(animationEnd, false, 0);
		PlayShotEffect(direction, angle);

		int hitCount = CheckShotHits (direction);

		// Spread weapons cast two more rays, the direction turned by the same sine and cosine pair
		// in opposite senses; monster hits from all three rays are summed.
		if (WeaponStats.HasSpreadShot(weapon)) {
			double ANGLE_SIN = 0.33539090991406653968324888742183;
			double ANGLE_COS = 0.59003622373925496602099336251928;
			hitCount += CheckShotHits(new Vector2((float)(direction.x * ANGLE_COS - direction.y * ANGLE_SIN),
			                                      (float)(direction.x * ANGLE_SIN + direction.y * ANGLE_COS)));
			hitCount += CheckShotHits(new Vector2((float)(direction.x * ANGLE_COS + direction.y * ANGLE_SIN),
			                                      (float)(-direction.x * ANGLE_SIN + direction.y * ANGLE_COS)));
		}

		// Only monster hits count, so a shot that strikes nothing or only friends resets
		// lastKillTime and adds 5 stress at factor 1 to each touching blob.
		if (hitCount == 0) {
			Game.instance.lastKillTime = TimeUtils.ORIGIN;

			foreach(var blob in neighbors) {
				blob.OnNeighborShoot (0.5f);
			}
		}
	}

	/// <summary>
	/// These guards keep a repeated sighting from restarting its reaction; SeeShadow loops until
	/// another state replaces it.
	/// </summary>
	public void OnSeeBlob() {
		if (state != SeeBlob.state) {
			state = SeeBlob.state.EnterState (this);
		}
	}

	public void OnSeeMonster() {
		if (state != SeeMonster.state) {
			state = SeeMonster.state.EnterState (this);
		}
	}

	public void OnSeeShadow() {
		if (state != SeeShadow.state) {
			state = SeeShadow.state.EnterState (this);
		}
	}

	/// <summary>
	/// Saved has no destroyed check, so it takes over even from Suiciding.
	/// </summary>
	public void OnSaved() {
		state = Saved.state.EnterState (this);
	}

	public void Suicide() {
		if (destroyed) { return; }
		state = Suiciding.state.EnterState (this);
	}

    void RemoveBubble() {
		animationPlayer.skeletonAnimation.skeleton.FindSlot ("Bubble00").A = 0;
		if (isThin) {
			randomCollider.SetScale (THIN_BLOB_SCALE);
		} else {
			randomCollider.SetScale (1f);
		}
	}

	void OnNeighborShoot(float stressAffectScale) {
		stress += STRESS_NEIGHBOR_SHOT * stressAffectScale * stressGainFactor;
	}

	/// <summary>
	/// Each hop halves the fraction and lowers bounce: 0.2 at depth 3 scales this blob by 0.8,
	/// neighbors by 0.9 and theirs by 0.95. With no visited set, a blob reached by several paths,
	/// this one included, is scaled once per path.
	/// </summary>
	void RippleRelax(float percent, int bounce = 3) {
		stress *= 1 - percent;

		if (bounce <= 1) { return; }
		foreach(var blob in neighbors) {
			blob.RippleRelax (percent / 2, bounce - 1);
		}
	}

	/// <summary>
	/// One-off relax with no ripple; a percent of 1 clears stress.
	/// </summary>
	public void Relax(float percent) {
		stress *= 1 - percent;
	}

	int CheckShotHits(Vector2 direction){
		int hitCount = Physics2D.RaycastNonAlloc (transform.position, direction, hits, float.PositiveInfinity, shotsHitMask);

		// Without the multiple-kill trait only the first buffered hit is processed.
		if (hitCount > 1 && !WeaponStats.HasMultipleKills (weapon)) {
			hitCount = 1;
		}

		int hitMonsterCount = 0;
		for(int i = 0; i < hitCount; i++) {
			GameObject hitObject = hits [i].collider.gameObject;
			if (hitObject.tag == "Monster") {
				hitMonsterCount++;

				Monster monster = hitObject.GetComponent<Monster> ();
				if (monster.Hit(weapon)) {
					OnKilledMonster (monster);
				}

			} else if (hitObject.tag == "Friend") {
				IncomingBlob blob = hitObject.GetComponent<IncomingBlob> ();
				if (blob.Hit(weapon)) {
					OnKilledFriend ();
				}
			}
		}
		// Friends are handled but not counted, and the count is monsters struck, not killed.
		return hitMonsterCount;
	}

	void OnKilledMonster(Monster monster) {
		RippleRelax (RELAX_HIT_MONSTER_PERCENT, 3);
		// The ripple runs before the flat cut: stress 40 becomes 32, then 22, floored at 0.
		stress = Mathf.Max (stress - STRESS_SELF_HIT_MONSTER, 0f);

		Game.instance.OnMonsterKilled (monster);
	}

	void OnKilledFriend() {
		// The negative fraction raises stress: ×1.5 here, ×1.25 for neighbors and ×1.125 beyond,
		// before the flat 80 gain.
		RippleRelax (-STRESS_HIT_FRIEND_PERCENT, 3);
		stress += STRESS_SELF_SHOOT_FRIEND * stressGainFactor;
		Game.instance.OnFriendlyFire ();
	}

	void PlayShotEffect(Vector2 direction, float angle) {
		Vector2 position = transform.position;
		// The effect sits 2 units along the shot direction, raised by SHOT_OFFSET.
		Game.instance.PlayShotEffectAndSound (weapon, position + direction * (SHOT_EFFECT_DISTANCE_FROM_BLOB) + SHOT_OFFSET, angle);
	}

	void OnCollisionEnter2D(Collision2D collision){
		// A suiciding blob passes this check, but the monster and blob branches return when
		// destroyed, so only a friend contact still acts.
		if (destroyed && state != Suiciding.state) { return; }
		GameObject hitObject = collision.collider.gameObject;

		if (hitObject.tag == "Monster") {
			if (destroyed) { return; }

			Monster monster = hitObject.GetComponent<Monster> ();
			// A bubble absorbs one monster contact: the monster takes a weaponless hit and the
			// blob pops instead of being eaten.
			if (withBubble) {
				monster.Hit (GameState.Weapon.None);
				withBubble = false;

				state = BubblePop.state.EnterState(this);
				return;
			}

			monster.Eat ();

			Game.instance.OnBlobTaken (this);
			destroyed = true;
			ReturnSelf ();

		} else if (hitObject.tag == "Blob") {
			if (destroyed) { return; }
			Blob blob = hitObject.GetComponent<Blob> ();
			// AddIfNotContains stops repeated contacts with one blob from adding it twice.
			neighbors.AddIfNotContains (blob);
		} else if (hitObject.tag == "Friend") {
			IncomingBlob blob = hitObject.GetComponent<IncomingBlob> ();
			blob.JoinGroup ();
		}
	}

	void OnCollisionExit2D(Collision2D collision){
		if (destroyed) { return; }
		GameObject hitObject = collision.collider.gameObject;

		if (hitObject.tag == "Blob") {
			Blob blob = hitObject.GetComponent<Blob> ();
			neighbors.RemoveIfContains (blob);

			// Separating from a blob halves this blob's velocity.
			body.velocity *= 0.5f;
		}
	}

	void Update() {
		if (destroyed) { return; }

		// Reaching the maximum suicides before the state update or decay run.
		if (stress >= STRESS_MAX) {
			Suicide();
			return;
		}

		state = state.Update(this);

        // Stress decays 5 per second and never drops below 0.
        stress = Mathf.Max(0f, stress - RELAX_PER_SEC * Time.deltaTime);

        float light = 1f;
		// Light stays 1 up to 10 stress, then falls linearly to 0.35 at 100; at 55 it is 0.675 and
		// the glow alpha 0.8375.
		if (stress > STRESS_DIM_START) {
			light = Mathf.Lerp (1f, MIN_LIGHT, (stress - STRESS_DIM_START) / (STRESS_MAX - STRESS_DIM_START));
		}
		animationPlayer.skeletonAnimation.skeleton.R = light;
		animationPlayer.skeletonAnimation.skeleton.G = light;
		animationPlayer.skeletonAnimation.skeleton.B = light;

		Color color = glow.color;
		color.a = light * 0.5f + 0.5f;
		glow.color = color;

        // Position serves as the offset from the world origin, which the blob is pulled toward.
        Vector2 simpleGravity = transform.position;
		if (simpleGravity.sqrMagnitude > 0.1f) {
			// force is the velocity projected on the position, divided by its squared length;
			// above 0.3, 0.9 × force is taken off along the outward direction.
			float force = Vector2.Dot(body.velocity, simpleGravity) / simpleGravity.sqrMagnitude;
            if (force > 0.3f) {
                body.velocity -= simpleGravity.normalized * (force * 0.9f);
            }
			// The target is jittered by up to 0.5 each frame, and the pull, twice the offset, is
			// capped at magnitude 400.
			simpleGravity += Random.insideUnitCircle * 0.5f;
			body.AddForce(Vector2.ClampMagnitude(-simpleGravity * 2, 400f));
		} else {
			// Within about 0.32 of the origin the velocity is cut to a tenth each frame.
			body.velocity *= 0.1f;
		}
	}
}
