/*
 * Monster entity with a coin drawn in a skeleton slot. The slot is shown or hidden by setting its
 * alpha from Model.HasCoin, both in Activate and one frame after Start begins.
 */
using System.Collections;
using UnityEngine;
using Zaltarex.Animation;
using Product.Effects;
using Spine;

namespace Product.Gameplay.Entities {
	public class MonsterEntityController : EntityController {
		
		[SerializeField] private EffectsPlayer deathWithCoinEffects;

		[SerializeField] private SkeletonAttachmentsUtility skeletonAttacher;
		
		private Skeleton monsterSkeleton;
		private Slot coinSlot;

		protected override void Awake() {
			base.Awake();

			monsterSkeleton = animationPlayer.skeletonAnimation.SkeletonAnimation.Skeleton;
			// The slot is looked up by coinSlotName once in Awake and reused for every activation.
			int coinSlotIndex = monsterSkeleton.FindSlotIndex(coinSlotName);
			coinSlot = monsterSkeleton.slots.Items[coinSlotIndex];
		}

		protected IEnumerator Start() {
			yield return null;
			
			SetCoinMonster(Model.HasCoin);
		}

		public override int Activate(params object[] activateParams) {
			int index = base.Activate(activateParams);

			SetCoinMonster(Model.HasCoin);
			
			return index;
		}

		private void SetCoinMonster(bool coinMonster) {
			coinSlot.A = coinMonster ? 1f : 0f;
		}

		/// <summary>
		/// The base runs first, so OnEntityKilled is raised before the coin death effects play.
		/// </summary>
		protected override void OnDie() {
			base.OnDie();
			if (Model.HasCoin && deathWithCoinEffects != null) {
				deathWithCoinEffects.Play();
			}
		}
	}
}
