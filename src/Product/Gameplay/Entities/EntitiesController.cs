/*
 * Drives every registered entity each frame while enabled: it moves them, targets the one closest
 * to its end point, and resolves one entity that has arrived. Entities leave the list through
 * DoneWithEntity, which raises OnDoneWithEntity for run bookkeeping, or through game over, after
 * which the remaining ones only move off screen. Start or continue messages clear the list and
 * enable updating, and menu messages clear it and disable it. Kill events from EntityController
 * choose between game over, swapping a coin-carrying monster for a coin monster, and normal
 * completion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex;
using Zaltarex.InAppPurchase;
using Zaltarex.Messages;
using Product.Gameplay.Spawning;

namespace Product.Gameplay.Entities {
	public class EntitiesController : MonoBehaviour, IMessageHandler {
		
		public static Action<EntityController> OnDoneWithEntity;
		
		[SerializeField] private SpawningController spawningController;

		private Vector2 direction;
		private float minSquaredDirection;

		private EntityController currentTarget;
		private EntityController entityAtTarget;

		private bool isGameOver;

		private List<EntityController> activeEntities = new List<EntityController>();

		private TargetingModel targeting;

		private EntityTypeModel coinMonsterTypeModel;
		
		protected void Awake() {
			// Registered in Awake so other objects can find it through ServiceLocator from their
			// Start.
			ServiceLocator.Register(this);
		}

		protected void Start() {
			targeting = ServiceLocator.Get<TargetingModel>();
			var entitiesModel = ServiceLocator.Get<EntitiesModel>();

			coinMonsterTypeModel = entitiesModel.NormalCoinMonsterPrefab.Model.TypeModel;
			
			GlobalMessagesHub.Instance.Subscribe<RequestContinueSpawningMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<RequestStartStageMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<EnteredMenuMessage>(this);
			
			EntityController.OnEntityKilled += OnEntityKilled;
			
			// Keeps Update from running until a start or continue message enables the component.
			enabled = false;
		}

		protected void OnDestroy() {
			EntityController.OnEntityKilled -= OnEntityKilled;

			GlobalMessagesHub.Instance.Unsubscribe<RequestContinueSpawningMessage>(this);
			GlobalMessagesHub.Instance.Unsubscribe<RequestStartStageMessage>(this);
			GlobalMessagesHub.Instance.Unsubscribe<EnteredMenuMessage>(this);
		}

		public void OnMessage<T>(T message) where T : class {
			
			var type = message.GetType();

			if (type == typeof(RequestContinueSpawningMessage) || type == typeof(RequestStartStageMessage)) {
				ClearEntities();
				enabled = true;
			}
			else if (type == typeof(EnteredMenuMessage)) {
				ClearEntities();
				enabled = false;
			}
		}

		protected void Update() {
			if (isGameOver) {
				GameOverUpdate();
				return;
			}
			
			entityAtTarget = null;
			currentTarget = null;
			// MaxValue means nothing measured yet; with an empty list it stays there and the
			// target is set to null below.
			minSquaredDirection = float.MaxValue;
			foreach (var entity in activeEntities) {
				direction = entity.Move();
				
				// Only the last arrived entity in list order is resolved this frame; others stay
				// in the list and are checked again next frame.
				if (entity.HasReachedTarget)
					entityAtTarget = entity;
				
				// Move returns the offset to the entity's end point, so the smallest squared
				// length marks the entity closest to arriving.
				if (direction.sqrMagnitude < minSquaredDirection) {
					minSquaredDirection = direction.sqrMagnitude;
					currentTarget = entity;
				}
			}

			// Skipped when the closest entity sits exactly on its end point (distance 0), which
			// leaves the previous target in place.
			if (minSquaredDirection > 0f) {
				targeting.SetTarget(currentTarget);
			}

			if (entityAtTarget) {
				entityAtTarget.OnReachedCenter();

				if (entityAtTarget == currentTarget) {
					targeting.SetTarget(null);
				}

				// A friendly entity that arrives counts as handled but is not deactivated. A
				// hostile one leaves the list; it ends the game if it heads to the center,
				// otherwise it is deactivated (coin monsters report false).
				if (!entityAtTarget.Model.IsFriendly) {
					activeEntities.Remove(entityAtTarget);

					if (entityAtTarget.HeadingTowardsCenter) {
						GlobalMessagesHub.Instance.Dispatch(MainBlobEatenByMonsterMessage.instance);
						OnGameOver();
					}
					else {
						DoneWithEntity(entityAtTarget);
						entityAtTarget.ReturnSelf();
					}
				}
				else {
					DoneWithEntity(entityAtTarget);
				}
			}
		}

		private void GameOverUpdate() {
			foreach (var entity in activeEntities) {
				entity.MoveOutOfScreen();
			}
		}

		public void RegisterEntity(EntityController entity) {
			activeEntities.Add(entity);
		}

		private void OnEntityKilled(EntityController entity) {
			if (entity.Model.IsFriendly) {
				activeEntities.Remove(entity);
				GlobalMessagesHub.Instance.Dispatch(MainBlobShotBlobMessage.instance);
				OnGameOver();
			}
			else if(entity.HeadingTowardsCenter && entity.Model.HasCoin) { // Monster with coin was killed
				// The coin carrier leaves without being counted as handled. A coin monster is
				// spawned from its transform with the same path and sequence index.
				activeEntities.Remove(entity);
				spawningController.SpawnEntity(coinMonsterTypeModel, entity.StartPosition, entity.EndPosition, 
					entity.SpawningSequenceIndex, false, entity.transform);
			}
			else {
				DoneWithEntity(entity);
			}
		}

		private void DoneWithEntity(EntityController entity) {
			activeEntities.Remove(entity);
			
			OnDoneWithEntity?.Invoke(entity);
		}

		/// <summary>
		/// From the next frame on, Update only moves the remaining entities off screen.
		/// </summary>
		private void OnGameOver() {
			foreach (var entity in activeEntities) {
				entity.OnGameOver();
			}

			isGameOver = true;
		}

		/// <summary>
		/// Also clears the game-over state, so the next enabled Update moves entities normally
		/// again.
		/// </summary>
		private void ClearEntities() {
			isGameOver = false;
			foreach (var entity in activeEntities) {
				entity.ReturnSelf();
			}
			
			activeEntities.Clear();
		}
	}
}
