/*
 * Tuning for one stage's difficulty, from which CalculateEntitiesInStage estimates how many
 * entities fit in the stage's desired duration.
 */
using UnityEngine;
using static Zaltarex.Utils.MathsUtils;

namespace Product.Gameplay.Difficulty {

	[System.Serializable]
	public class StageDifficultyModel {

		[Tooltip("The time it takes for the entity after the blob to reach the player")]
		[SerializeField] private FloatRange afterBlobReactionTime;

		[SerializeField] private FloatRange afterMonsterReactionTime;

		[SerializeField] private float desiredStageTime = 10f;

		[Range(0f, 1f)]
		[SerializeField] private float blobsPercentOutOfTotalEntities = 0.2f;
		
		public float DesiredStageTime {
			get { return desiredStageTime; }
			set { desiredStageTime = value; }
		}

		public FloatRange AfterBlobReactionTime {
			get { return afterBlobReactionTime; }
			set { afterBlobReactionTime = value; }
		}

		public FloatRange AfterMonsterReactionTime {
			get { return afterMonsterReactionTime; }
			set { afterMonsterReactionTime = value; }
		}
		
		public float BlobsPercentOutOfTotalEntities {
			get { return blobsPercentOutOfTotalEntities; }
			set { blobsPercentOutOfTotalEntities = value; }
		}

		/// <summary>
		/// Takes the middle of each reaction-time range and blends them by the blob share, which
		/// Mathf.Lerp clamps to 0-1. It then divides the desired stage time by the result and
		/// rounds up. Example: blob range 0.8-1.2 gives 1.0 and monster range 1.8-2.2 gives 2.0. A
		/// share of 0.2 gives 1.8, and 10 / 1.8 = 5.56 becomes 6.
		/// </summary>
		public int CalculateEntitiesInStage() {
			float afterBlobReactionTimeInMiddle = (afterBlobReactionTime.min + afterBlobReactionTime.max) / 2f;
			float afterMonsterReactionTimeInMiddle = (afterMonsterReactionTime.min + afterMonsterReactionTime.max) / 2f;
			float reactionTime = Mathf.Lerp(afterMonsterReactionTimeInMiddle, afterBlobReactionTimeInMiddle, blobsPercentOutOfTotalEntities);
			
			return Mathf.CeilToInt(desiredStageTime / reactionTime);
		}
	}
}
