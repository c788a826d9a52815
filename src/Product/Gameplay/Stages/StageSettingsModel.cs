/*
 * Holds the stage asset lists along with the shared group size and coin-monster chance. Fixed
 * stages are looked up by stage number and ftue stages by index.
 */
using Product.Gameplay.Stages;
using UnityEngine;

namespace Product.Gameplay.Stages
{
    [CreateAssetMenu(menuName = "Hopeless/Setup/Stages/StageSettingsModel", fileName = "StageSettingsModel")]
    public class StageSettingsModel : ScriptableObject
    {
        public int StagesInGroup => stagesInGroup;
        public float CoinMonsterChance => coinMonsterChance;

        [SerializeField] private StageModel[] ftueStages;
        [SerializeField] private StageModel[] fixedStages;
        [SerializeField][Range(0, 1)] private float coinMonsterChance = 0.2f;
        [SerializeField] private int stagesInGroup = 5;

        /// <summary>
        /// Stage numbers are one-based, so number 1 returns the first entry, and numbers past the
        /// array length give null. Numbers below 1 are outside the check and fail on the array
        /// access.
        /// </summary>
        public StageModel GetFixedStageModel(int stageNumber)
        {
            if (stageNumber > fixedStages.Length)
                return null;
            
            return fixedStages[stageNumber - 1];
        }

        /// <summary>
        /// Zero-based, unlike GetFixedStageModel; an index at or past the end gives null.
        /// </summary>
        public StageModel GetFtueStageModel(int index)
        {
            if (index >= ftueStages.Length)
                return null;
            return ftueStages[index];
        }
    }
}
