/*
 * Chooses each stage's configuration and moves through stages and groups in response to hub
 * messages. A group is StagesInGroup stages, and its last stage is a boss stage. StartGroup works
 * out the group index and boss, then SetupAndStartStage copies first-time, boss, fixed or
 * generated settings into the shared StageModel and requests the stage start. AdvanceStage,
 * requested after a stage is cleared, steps the first-time index, starts a new group after a boss,
 * or moves to the next stage number.
 */
using System;
using Product.Gameplay.Difficulty;
using Product.Gameplay.Entities;
using UnityEngine;
using Zaltarex;
using Zaltarex.Messages;

namespace Product.Gameplay.Stages
{
    /// <summary>
    /// Determines which stages will be started, which difficulty and general setting for the whole group
    /// </summary>
    [CreateAssetMenu(menuName = "Hopeless/Setup/Stages/Stage Group Controller", fileName = "StageGroupController")]
    public class StageGroupController : ZaltarexScriptableObject, IMessageHandler
    {
        [SerializeField]
        private StageGroupModel model;

        StageModel currentStageModel;
        StageSettingsModel stageSettings;
        GlobalDifficultyModel difficultyModel;
        EntitiesModel entitiesModel;

        /// <summary>
        /// A boss stage is every StagesInGroup-th stage: with 5 stages per group, stages 5 and 10
        /// are bosses.
        /// </summary>
        private bool IsBossStage => currentStageModel.StageNumber % stageSettings.StagesInGroup == 0;

        public override void OnGameAwake()
        {
            base.OnGameAwake();

            currentStageModel = ServiceLocator.Get<StageModel>();
            stageSettings = ServiceLocator.Get<StageSettingsModel>();
            difficultyModel = ServiceLocator.Get<GlobalDifficultyModel>();
            entitiesModel = ServiceLocator.Get<EntitiesModel>();

            GlobalMessagesHub.Instance.Subscribe<RequestStartStageGroupMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<RequestAdvanceStageMessage>(this);

            // FtueStageIndex restarts at 0 on every game awake.
            model.FtueStageIndex = 0;
        }

        protected void OnDestroy()
        {
            GlobalMessagesHub.Instance.Unsubscribe<RequestStartStageGroupMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<RequestAdvanceStageMessage>(this);
        }

        public void OnMessage<T>(T message) where T : class
        {
            Type messageType = message.GetType();
            if (messageType == typeof(RequestStartStageGroupMessage))
            {
                StartGroup();
            }
            else if (messageType == typeof(RequestAdvanceStageMessage))
            {
                AdvanceStage();
            }
        }

        private void StartGroup()
        {
            // The group index is taken before the stage number is incremented: after boss stage 5
            // with 5 per group, the index is 1 and the next stage is 6.
            model.Index = currentStageModel.StageNumber / stageSettings.StagesInGroup;

            // Picks a random boss for this group, used by the group's boss stage.
            model.BossModel = BossMonsterModel.GetRandomBossModel(model.Index);
            currentStageModel.StageNumber++;

            SetupAndStartStage();
        }

        private void SetupAndStartStage()
        {
            // While MaxStage is 0, stages come from the first-time list by FtueStageIndex and the
            // stage number stays 0. When no stage is returned for the index, MaxStage becomes 1
            // and is saved, and setup runs again as stage 1, which the nonzero MaxStage sends to
            // the normal branches.
            if (GameState.Instance.MaxStage == 0)
            {
                currentStageModel.StageNumber = 0;
                StageModel ftueStage = stageSettings.GetFtueStageModel(model.FtueStageIndex);

                if (ftueStage != null)
                {
                    currentStageModel.Set(ftueStage);
                }
                else
                {
                    GameState.Instance.MaxStage = 1;
                    GameStateManager.Save();

                    currentStageModel.StageNumber = 1;
                    SetupAndStartStage();
                    return;
                }
            }
            else if (IsBossStage)
            {
                currentStageModel.Set(model.BossModel.BossStageModel);
            }
            else
            {
                // A fixed stage for this number takes precedence; otherwise the stage is generated
                // with the normal monster, the difficulty for its number, random spawn points and
                // coin monsters.
                StageModel fixedStage = stageSettings.GetFixedStageModel(currentStageModel.StageNumber);

                if (fixedStage != null)
                {
                    currentStageModel.Set(fixedStage);
                }
                else
                {
                    currentStageModel.MonsterType = entitiesModel.NormalMonsterPrefab.Model.TypeModel;
                    currentStageModel.DifficultyModel = difficultyModel.GetDifficultyModelForStage(currentStageModel.StageNumber);
                    currentStageModel.GenerateRandomSpawnPoints = true;
                    currentStageModel.ShouldSpawnCoinMonsters = true;
                }
            }

            GlobalMessagesHub.Instance.Dispatch(RequestStartStageMessage.instance);

            GameBI.ReportGameEvent("StageStarted", currentStageModel);
        }

        private void AdvanceStage()
        {
            // Advancing mirrors the setup branches: the next first-time stage, a new group after a
            // boss, or the next stage number.
            if (GameState.Instance.MaxStage == 0)
            {
                model.FtueStageIndex++;
                SetupAndStartStage();
            }
            else if (IsBossStage)
            {
                // The boss is announced as defeated before StartGroup picks the next group's boss.
                GlobalMessagesHub.Instance.Dispatch(new BossDefeatedMessage(model.BossModel));
                StartGroup();
            }
            else
            {
                currentStageModel.StageNumber++;
                SetupAndStartStage();
            }
        }
    }
}
