/*
 * Pooled entity that travels in a straight line from a start point to an end point. How far along
 * it is comes from its type's curve, evaluated at the time since spawn. Activate reads positional
 * parameters and returns the next unread index so subclasses can read more. EntitiesController
 * then calls Move each frame and, after game over, MoveOutOfScreen. Hits lower HP and raise
 * OnEntityKilled at zero, and ReturnSelf just deactivates the GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Zaltarex;
using Zaltarex.Animation;
using Product.Effects;
using Zaltarex.Collections;
using Zaltarex.Gameplay;
using Zaltarex.Utils;
using Spine.Unity;

namespace Product.Gameplay.Entities {
	[RequireComponent(typeof(EntityModel), typeof(GlobalSortingOrderYSetter))]
	public class EntityController : ZaltarexBehaviour, IPoolable
	{
		public static Action<EntityController> OnEntityKilled;
		
		[SerializeField] private EffectsPlayer spawnEffects;
		[SerializeField] private EffectsPlayer reachCenterEffects;
		[SerializeField] private EffectsPlayer hitEffects;
		[SerializeField] private EffectsPlayer killedEffects;
		[SerializeField] private EffectsPlayer gameOverEffects;

		[SerializeField] protected SkeletonAnimationPlayer animationPlayer;
		
		[SpineSlot(dataField = "animationPlayer")] public string coinSlotName;

		
		[ReadOnly, SerializeField] private int spawningSequenceIndex;

		protected float normalizedSpawnTime;
		
		protected EntityTypeModel typeModel;

		protected bool hasReachedTarget;
		
		private EntityModel model;


		private GlobalSortingOrderYSetter sortingSetter;

		private Vector2 startPosition;
		private Vector2 endPosition;

		public EntityModel Model {
			get {
				// The lazy lookup lets Model be read before Awake has run, as on the prefabs that
				// BossMonsterModel and EntitiesController inspect.
				if (model == null) {
					this.InitReferenceToComponent(ref model);
				}
				return model;
			}
		}

		public Vector2 StartPosition {
			get { return startPosition; }
		}

		public Vector2 EndPosition {
			get { return endPosition; }
		}

		public virtual bool HeadingTowardsCenter {
			get {return true; }
		}

		public int SpawningSequenceIndex {
			get { return spawningSequenceIndex; }
			protected set { spawningSequenceIndex = value; }
		}

		public bool HasReachedTarget {
			get { return hasReachedTarget; }
		}
		
		protected virtual void Awake() {
			this.InitReferenceToComponent(ref model);
			typeModel = model.TypeModel;
			this.InitReferenceToComponent(ref sortingSetter);
		}

		public virtual int Activate(params object[] activateParams) {
			int index = 0;
			
			
			model.Initialize();

			// Fixed order: start, end, sequence index, coin flag. An argument of the wrong type
			// throws InvalidCastException at its cast.
			startPosition = (Vector2) activateParams[index++];
			endPosition = (Vector2) activateParams[index++];
			spawningSequenceIndex = (int) activateParams[index++];
			model.HasCoin = (bool) activateParams[index++];


			float now = Time.time;
			hasReachedTarget = false;
			
			// Spawn moment in normalized units, so Move can subtract it from the normalized
			// present. With timeToReachCenter 3, spawning at 6 s stores 2, and at 7.5 s progress
			// is 0.5.
			normalizedSpawnTime = typeModel.GetNormalizedTime(now);
			
			transform.position = startPosition;

			// Mirrored horizontally when the entity starts right of x = 0.
			MathsUtils.SetScaleX(transform, startPosition.x > 0f ? -1f : 1f);
			
			if (spawnEffects != null) {
				spawnEffects.Play();
			}

			animationPlayer.skeletonAnimation.RenderFirstFrame();
			
			return index;
		}

		public void ReturnSelf() {
			gameObject.SetActive(false);
		}

		protected float CalculateNormalizedNow() {
			return typeModel.GetNormalizedTime(Time.time);
		}

		public void OnReachedCenter() {
			if (reachCenterEffects != null) {
				reachCenterEffects.Play();
			}
		}

		public void OnHit() {

			// Each hit removes one HP; at 0 or below OnDie runs instead of the hit effects.
			model.HP -= 1;
			
			if (model.HP <= 0) {
				OnDie();
			}
			else {
				if (hitEffects != null) {
					hitEffects.Play();
				}
			}
		}

		protected virtual void OnDie() {
			if (killedEffects != null) {
				killedEffects.Play();
			}

			OnEntityKilled?.Invoke(this);
		}

		public virtual void OnGameOver() {
			if (gameOverEffects != null) {
				gameOverEffects.Play();
			}
		}

		public virtual Vector2 Move() {

			float progress = CalculateNormalizedNow() - normalizedSpawnTime;
			
			float normalizedProgress = typeModel.NormalizedProgressAtNormalizedTime(progress);

			// A curve value of 1 or more snaps the entity to its end and flags arrival.
			// Vector2.Lerp clamps t to 0-1, so the position set below also stays at the end.
			if (normalizedProgress >= 1) {
				transform.position = endPosition;
				hasReachedTarget = true;
			}
				
			
			Vector2 newPosition = Vector2.Lerp(startPosition, endPosition, normalizedProgress);
			transform.position = newPosition;

			sortingSetter.UpdateOrder();

			// This offset is zero once the entity has arrived.
			return newPosition - endPosition;
		}

		public void MoveOutOfScreen() {
			Vector2 exitDirection;
			if (model.IsFriendly) {
				// Exit towards the right border
				Vector2 offsetFromEnd = ((Vector2)transform.position - endPosition);
				exitDirection = new Vector2(Mathf.Abs(startPosition.y), -offsetFromEnd.x);
			}
			else {
				// Hostile entities retrace their path toward the start.
				exitDirection = (startPosition - endPosition);
			}
			
			// Speed scales with ExitSpeedFactor, so a factor of 0 leaves the entity where it is.
			Vector2 translation = exitDirection.GetWithMagnitude(typeModel.ExitSpeedFactor * Time.deltaTime);

			transform.Translate(translation);

			// Beyond x of -5 or 5 the entity is deactivated and skips the sorting update.
			if (transform.position.x < -5 || transform.position.x > 5) {
				ReturnSelf();
				return;
			}
			
			sortingSetter.UpdateOrder();
		}
	}
}
