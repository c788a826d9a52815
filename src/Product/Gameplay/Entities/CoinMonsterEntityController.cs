using UnityEngine;
using Zaltarex;
using Zaltarex.InAppPurchase;

namespace Product.Gameplay.Entities {
	public class CoinMonsterEntityController : MonsterEntityController
	{
		public override bool HeadingTowardsCenter {
			get { return false; }
		}

		/// <summary>
		/// Reads one extra activate parameter, the launch position, after the base parameters.
		/// </summary>
		public override int Activate(params object[] activateParams) {
			int index = base.Activate(activateParams);
		
			Vector2 launchPosition = (Vector2) activateParams[index++];
		
			// Calculate normalizedSpawnTime according to launchPosition in order for the monster to recreate the same motion  
			normalizedSpawnTime = CalculateNormalizedNow() - InverseLerp(EndPosition, StartPosition, launchPosition);
		
			return index;
		}

		/// <summary>
		/// Walks from EndPosition toward StartPosition along the type's progress curve, so the coin
		/// heads away from the center.
		/// </summary>
		public override Vector2 Move() {

			float progress = CalculateNormalizedNow() - normalizedSpawnTime;
			
			float normalizedProgress = typeModel.NormalizedProgressAtNormalizedTime(progress);
			
			// Counts as reached once curve progress drops to 0.1 or less, or once progress reaches
			// the curve's end at normalized time 1. The following lines still overwrite the
			// snapped position.
			if (normalizedProgress <= 0.1f || progress >= 1f)
			{
				transform.position = EndPosition;
				hasReachedTarget = true;
			}
				
			Vector2 newPosition = Vector2.Lerp(StartPosition, EndPosition, normalizedProgress);
			transform.position = newPosition;
				
			return newPosition - EndPosition;
		}

		protected override void OnDie() {
			base.OnDie();
			CurrencyManager.EarnAmount(Currency.Coins, 1, true);
		}

		/// <summary>
		/// Returns the fraction of the start-to-end distance from start to target, ignoring
		/// direction, and -1 when start and end coincide.
		/// </summary>
		private float InverseLerp(Vector2 start, Vector2 end, Vector2 target) {
			Vector2 line = (end - start);
			Vector2 targetVector = (target - start);
			
			if (line.sqrMagnitude > 0)
				return Mathf.Sqrt(targetVector.sqrMagnitude / line.sqrMagnitude);

			return -1;
		}
	}
}
