/*
 * Describes one stage as an asset: its monster type, difficulty, spawn points and an ordered spawn
 * sequence whose length is the stage's entity count. ResetStage refills the remaining-entity
 * counter and clears each entry's done flag, and the handled count is always derived from what is
 * left. GetText and GetProgress expose these counters by index for display. The stage settings
 * asset is fetched lazily through the service locator and supplies the group size and the default
 * coin-monster chance.
 */
using Product.Gameplay.Difficulty;
using Product.Gameplay.Entities;
using Product.Gameplay.Spawning;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.Gameplay.Stages
{
    [UnityEngine.CreateAssetMenu(menuName = "Hopeless/Stages/StageModel", fileName = "StageModel")]
    public class StageModel : UnityEngine.ScriptableObject, ITextModel, IProgressModel, IModel
    {
        public int StageNumber;
        public bool GenerateRandomSpawnPoints = true;
        public bool ShouldSpawnCoinMonsters = true;
        public EntityTypeModel MonsterType;
        public StageDifficultyModel DifficultyModel;
        public SpawningPointModel[] SpawningPoints;
        public SpawningSequenceEntry[] SpawningSequence;
        /// <summary>
        /// When true, coinMonsterChanceInStage replaces the chance from StageSettingsModel in
        /// ShouldSpawnCoinMonsterNow.
        /// </summary>
        [UnityEngine.SerializeField] private bool overrideCoinMonsterChance;
        [ConditionalHide(nameof(overrideCoinMonsterChance), true)]
        [UnityEngine.SerializeField] private float coinMonsterChanceInStage = 1;
        /// <summary>
        /// ResetStage sets this to the sequence length; EntitiesHandledInStage is its complement,
        /// e.g. 10 entries with 4 left gives 6 handled.
        /// </summary>
        [ReadOnly] public int EntitiesLeftInStage;
        public int TotalEntitesInStage => SpawningSequence.Length;
        public int EntitiesHandledInStage => TotalEntitesInStage - EntitiesLeftInStage;

        public int StageInGroupIndex
        {
            get
            {
                if (settingsModel == null)
                    settingsModel = ServiceLocator.Get<StageSettingsModel>();
                // Zero-based position within a group, with stage numbers starting at 1: with 5
                // stages per group, stage 7 gives (7-1)%5 = 1. A StagesInGroup of zero makes the
                // integer modulo throw.
                return (StageNumber - 1) % settingsModel.StagesInGroup;
            }
        }

        private StageSettingsModel settingsModel;
        /// <summary>
        /// Copies the configuration but not StageNumber or EntitiesLeftInStage. The arrays are
        /// shared with other, so ResetStage on either stage clears done flags that both see.
        /// </summary>
        public void Set(StageModel other)
        {
            GenerateRandomSpawnPoints     = other.GenerateRandomSpawnPoints;
            ShouldSpawnCoinMonsters       = other.ShouldSpawnCoinMonsters;
            overrideCoinMonsterChance     = other.overrideCoinMonsterChance;
            coinMonsterChanceInStage      = other.coinMonsterChanceInStage;
            MonsterType                   = other.MonsterType;
            DifficultyModel               = other.DifficultyModel;
            SpawningPoints                = other.SpawningPoints;
            SpawningSequence              = other.SpawningSequence;
        }

        public void ResetStage()
        {
            EntitiesLeftInStage = TotalEntitesInStage;
            foreach (var spawningSequenceEntry in SpawningSequence)
                spawningSequenceEntry.IsDone = false;
        }

        public bool ShouldSpawnCoinMonsterNow()
        {
            if (settingsModel == null)
                settingsModel = ServiceLocator.Get<StageSettingsModel>();
            float chanceForCoinMonster = overrideCoinMonsterChance ? coinMonsterChanceInStage : settingsModel.CoinMonsterChance;
            // The && short-circuits, so RandBool is only called when the stage allows coin
            // monsters at all.
            return ShouldSpawnCoinMonsters && chanceForCoinMonster.RandBool();
        }

        public string GetText(int index = 0)
        {
            switch (index)
            {
                case 0: return StageNumber.ToString();
                case 1: return EntitiesHandledInStage.ToString();
                case 2: return TotalEntitesInStage.ToString();
                case 3: return EntitiesLeftInStage.ToString();
                default: return string.Empty;
            }
        }

        public float GetProgress(int index = 0)
        {
            switch (index)
            {
                case 0:
                    // Index 0 falls from 1 toward 0 as entities are handled and index 1 rises,
                    // e.g. 3 left of 12 gives 0.25 and 0.75. With an empty sequence, the float
                    // division gives NaN or infinity.
                    return (float)EntitiesLeftInStage / TotalEntitesInStage;
                case 1:
                    return (float)EntitiesHandledInStage / TotalEntitesInStage;
                default: return 0;
            }
        }
    }
}
