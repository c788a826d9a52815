/*
 * A pooled chaser that is activated with Incoming parameters plus a type, then tracked in
 * GameImpl.instance.monsters until it is eaten, killed or finishes its walk. Activate picks the
 * skin, hit points and the three animation names from the type, plays the walk once and subscribes
 * to the Spine End event. OnAnimationEnd reads the flags set by Eat, Hit and Die to decide when to
 * return to the pool, and ReturnSelf unsubscribes, parks the object offscreen and deactivates it.
 */
using System;
using UnityEngine;
using Zaltarex;
using Zaltarex.Collections;
using Zaltarex.Gameplay;
using Zaltarex.Network;
using Zaltarex.UI;
using Zaltarex.Gameplay.UI;
using Zaltarex.GameState;
using Zaltarex.Audio;
using Spine.Unity;

namespace Product.Gameplay {

	//
	// Represents the monster which chases the runner
	//
	[RequireComponent(typeof(SkeletonSingleAnimationPlayer), typeof(Incoming), typeof(Rigidbody2D))]
	public class Monster : MonoBehaviour, IPoolable {

		//
		// Constants
		//
		private const float ACCELERATION_AFTER_EATING = 5.0f;
		private const float HIT_FORCE = 0.50f;

		//
		// Fields
		//
		bool destroyed;
		/// <summary>
		/// Every Update clears this, so it only blocks a second Hit within the same frame.
		/// </summary>
		bool hit;
		bool ate;
		public Type type;
		int hp;

		SkeletonSingleAnimationPlayer animationPlayer;
		Incoming incomingComponent;
		Rigidbody2D body;

		string walkSequence = "walk";
		string eatSequence  = "eat";
		string dieSequence  = "die";

		//
		// Public Methods
		//
		public enum Type {
			Normal = 0,
			Armored,
			Blob
		}

		protected void Awake() {
			animationPlayer = GetComponent<SkeletonSingleAnimationPlayer>();
			incomingComponent = GetComponent<Incoming>();
			body = GetComponent<Rigidbody2D>();
		}

		public void ReturnSelf() {
			if(animationPlayer && animationPlayer.skeletonAnimation) {
				animationPlayer.skeletonAnimation.state.End -= OnAnimationEnd;
			}

			transform.position = Game.OFFSCREEN_POSITION;
			gameObject.SetActive(false);

			GameImpl.instance.monsters.RemoveIfContains(this);
		}

		//
		// Private Methods
		//
		void OnAnimationEnd(Spine.AnimationState state, int trackIndex) {
			string sequenceName = state.GetCurrent(trackIndex).Animation.Name;
			if(destroyed) {
				if(sequenceName == dieSequence) {
					ReturnSelf();
				}
			}
			else {
				if(sequenceName == eatSequence) {
					ReturnSelf();
				}
				else if(sequenceName == walkSequence && !ate && !hit) {
					// A walk that ends while the monster is neither eaten nor hit is reported as a
					// removal before pooling.
					GameImpl.instance.OnMonsterRemoved();
					ReturnSelf();
				}
			}
		}

		//
		// Interface Methods
		//
		public int Activate(params object[] activateParams) {

			int paramsIndex = incomingComponent.Activate(activateParams);

			// The type follows the values that Incoming.Activate consumed, and the returned index
			// points past it so callers can read further parameters.
			type = (Type) (int) activateParams[paramsIndex++];

			destroyed = false;
			ate = false;
			hp = 1;
			string skin = string.Empty;
			walkSequence = "walk";
			eatSequence  = "eat";
			dieSequence  = "die";

			switch(type) {
				case Type.Normal:
					skin = "Monster";
					break;

				case Type.Armored:
					skin = "Armor";
					// Armored starts with 2 hit points.
					hp++;
					break;

				case Type.Blob:
					skin = "MonsterBlob";
					walkSequence = "blobWalk";
					eatSequence  = "blobEat";
					dieSequence  = "blobDie";
					break;
			}

			animationPlayer.skeletonAnimation.skeleton.SetSkin(skin);
			animationPlayer.skeletonAnimation.skeleton.SetToSetupPose();
			animationPlayer.SetAnimation(walkSequence, false, 0);

			GameImpl.instance.monsters.Add(this);

			// ReturnSelf removes this handler, keeping one subscription per activation.
			animationPlayer.skeletonAnimation.state.End += OnAnimationEnd;

			return paramsIndex;
		}

		public void Eat() {
			if(ate) { return; }

			ate = true;
			incomingComponent.Disable();
			animationPlayer.SetAnimation(eatSequence, false, 0);

			GameImpl.instance.monsters.Remove(this);

			// An eaten monster moves on along its incoming direction at speed 3, and Update keeps
			// accelerating it.
			body.velocity = incomingComponent.direction * 3f;
		}

		//
		// @return - true if the monster was killed
		//
		public bool Hit(Weapon weapon = Weapon.None) {

			if(destroyed || hit || ate) {
				return false;
			}

			// Example: an Armored monster at 2 hp hit by a non-instant weapon drops to 1, swaps to
			// the ArmorBroken skin and returns false; the next hit reaches 0 and calls Die.
			if(WeaponStats.HasInstantKill(weapon)) {
				hp = 0;
			}
			else {
				hp--;
			}

			body.velocity = Vector2.zero;
			body.AddForce(incomingComponent.direction * HIT_FORCE, ForceMode2D.Impulse);

			if(hp <= 0) {
				Die();
				return true;
			}
			else {
				hit = true;
				AudioManager.PlayClip(GameImpl.instance.armorMonsterHitSound);
				animationPlayer.skeletonAnimation.skeleton.SetSkin("ArmorBroken");
				animationPlayer.skeletonAnimation.skeleton.SetToSetupPose();
				animationPlayer.SetAnimation(walkSequence, false, 0);
				body.AddForce(incomingComponent.direction * HIT_FORCE, ForceMode2D.Impulse);
				return false;
			}
		}

		public void Die() {

			if(destroyed) { return; }

			destroyed = true;
			incomingComponent.Disable();
			animationPlayer.SetAnimation(dieSequence, false, 0);
			GameImpl.instance.monsters.Remove(this);
		}

		protected void Update() {

			if(destroyed) { return; }

			if(ate) {
				body.velocity += incomingComponent.direction * ACCELERATION_AFTER_EATING * Time.deltaTime;
			}

			hit = false;
		}
	}
}
