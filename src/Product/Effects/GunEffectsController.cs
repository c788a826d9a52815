/*
 * Plays a gun's firing visuals: a muzzle effect, a trail, and a pooled hit effect placed at the
 * shared TargetingModel's target position. The class is also a target model itself and reports the
 * muzzle's world position, so other effects can aim from the muzzle. SetMuzzleFollower re-parents
 * the muzzle onto a follower transform so that it moves with that transform.
 */
using Product.Gameplay;
using Product.Skeletal.SkeletalExtensions;
using UnityEngine;
using Zaltarex;
using Zaltarex.Collections;

namespace Product.Effects
{
	public class GunEffectsController : Effect, ITargetModel
	{
		[Header("Muzzle effects")]
		[SerializeField] private Transform muzzleTransfom;
		[SerializeField] private EffectsPlayer muzzleEffectsHolder;
		
		[Header("Hit effects")] 
		[SerializeField] private GameObjectPool hitEffectsPool;
		
		[Header("Trail effects")]
		[SerializeField] private EffectsPlayer trailEffectPlayer;

		private TargetingModel targetingModel;
		private Transform muzzleBoneFolower;

		protected void Awake()
		{
			targetingModel = ServiceLocator.Get<TargetingModel>();
		}
	
		protected void OnDestroy()
		{
			// After SetMuzzleFollower the muzzle is no longer a child of this object, so it has to
			// be destroyed explicitly.
			Destroy(muzzleTransfom.gameObject);
		}

		public void SetMuzzleFollower(Transform muzzleFollower)
		{
			muzzleBoneFolower = muzzleFollower;
			Vector3 localPos = muzzleTransfom.localPosition;
			// Re-parents without keeping the world position, then restores the earlier local
			// offset, so the muzzle keeps the same offset from its new parent.
			muzzleTransfom.SetParent(muzzleBoneFolower, false);
			muzzleTransfom.localPosition = localPos;
		}

		public Vector2 GetTargetPosition()
		{
			return muzzleTransfom.position;
		}
	
		public override void Play()
		{
			if (muzzleEffectsHolder)
			{
				muzzleEffectsHolder.Play();
			}
		
			if (trailEffectPlayer)
			{
				trailEffectPlayer.Play();
			}

			if (hitEffectsPool)
			{
				// The hit effect spawns at the targeting model's current target, not at the
				// muzzle.
				var hitEffectsTransform = hitEffectsPool.Borrow<PoolableTransform>(targetingModel.GetTargetPosition());
				hitEffectsTransform.GetComponent<EffectsPlayer>().Play();
			}
		}
	}
}
