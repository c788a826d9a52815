using UnityEngine;
using static Zaltarex.Utils.MathsUtils;

namespace Product.Gameplay.Difficulty {

	/// <summary>
	/// Difficulty of the generated stages: from the first stage's values, it moves evenly toward
	/// the hardest values, reached at stagesToHardest and kept after. Example: with 11 stages to
	/// the hardest, stage 6 is halfway.
	/// </summary>
	[CreateAssetMenu(menuName = "Hopeless/Setup/Gameplay/Global Difficulty Model", fileName = "GlobalDifficultyModel")]
	public class GlobalDifficultyModel : ScriptableObject {

		[SerializeField] private StageDifficultyModel firstStageDifficulty;
		[SerializeField] private StageDifficultyModel hardestDifficulty;
		[SerializeField] private int stagesToHardest = 50;

		public StageDifficultyModel GetDifficultyModelForStage(int stageNumber) {
			float t = stagesToHardest > 1 ? Mathf.Clamp01((stageNumber - 1f) / (stagesToHardest - 1f)) : 1f;

			return new StageDifficultyModel {
				DesiredStageTime = Mathf.Lerp(firstStageDifficulty.DesiredStageTime, hardestDifficulty.DesiredStageTime, t),
				AfterBlobReactionTime = Lerp(firstStageDifficulty.AfterBlobReactionTime, hardestDifficulty.AfterBlobReactionTime, t),
				AfterMonsterReactionTime = Lerp(firstStageDifficulty.AfterMonsterReactionTime, hardestDifficulty.AfterMonsterReactionTime, t),
				BlobsPercentOutOfTotalEntities = Mathf.Lerp(firstStageDifficulty.BlobsPercentOutOfTotalEntities, hardestDifficulty.BlobsPercentOutOfTotalEntities, t)
			};
		}

		private static FloatRange Lerp(FloatRange from, FloatRange to, float t) {
			return new FloatRange { min = Mathf.Lerp(from.min, to.min, t), max = Mathf.Lerp(from.max, to.max, t) };
		}
	}
}
