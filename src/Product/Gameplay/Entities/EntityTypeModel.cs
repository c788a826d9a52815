/*
 * Shared settings for one kind of entity, chiefly how time maps to movement. GetNormalizedTime
 * multiplies seconds by 1 / timeToReachCenter, and the progress curve turns that normalized time
 * into a position along the path. Initialize must run first; until then the factor is 0 and every
 * normalized time is 0.
 */
using UnityEngine;
using Zaltarex;

namespace Product.Gameplay.Entities {
	[CreateAssetMenu(menuName = "Hopeless/Entities/EntityTypeModel", fileName = "EntityTypeModel")]
	public class EntityTypeModel : ScriptableObject {
		
		[SerializeField] private AnimationCurve progressOverTime;
		
		[SerializeField] private int maxHp = 1;
		[SerializeField] private float timeToReachCenter = 3f;
		[SerializeField] private float radius = 0.5f;
		[SerializeField] private float exitSpeedFactor = 0.5f;

		private float timeToNormalizedTimeFactor;

		public int MaxHp {
			get { return maxHp; }
		}
		
		public float TimeToReachCenter {
			get { return timeToReachCenter; }
		}

		public float Radius {
			get { return radius; }
		}

		/// <summary>
		/// How fast the entity exits the screen.
		/// 0: Doesn't exit screen.
		/// </summary>
		public float ExitSpeedFactor {
			get { return exitSpeedFactor; }
		}

		/// <summary>
		/// Takes an absolute start time. With timeToReachCenter 2, a start 3 s ago gives 1.5.
		/// </summary>
		public float GetNormalizedTimeSinceStartTime(float startTime){
			float progress = Time.time - startTime;
			
			return GetNormalizedTime(progress);
		}

		public float NormalizedProgressAtNormalizedTime(float t){
			return progressOverTime.Evaluate(t);
		}

		public float GetNormalizedTime(float time) {
			return time * timeToNormalizedTimeFactor;
		}

		public void Initialize() {
			timeToNormalizedTimeFactor = 1f / timeToReachCenter;
		}
	}
}
