/*
 * Runs a stage's start, loss, continue and clear steps by turning hub messages into spawning
 * requests and delayed follow-up messages. Starting initializes the blob, stage monster and coin
 * monster type models, then asks for spawning. A loss stops spawning, plays effects and reports
 * the loss after lostDelay; a continue plays effects and asks spawning to resume after
 * afterContinueDelay. Each finished entity marks its sequence entry done and lowers the remaining
 * count, and reaching zero clears the stage and requests the next one after stageClearedDelay.
 */
using System;
using UnityEngine;
using Zaltarex;
using Zaltarex.Messages;
using Zaltarex.Utils;
using Product.Gameplay.Entities;
using Product.Effects;
using Product.Gameplay.Stages;

namespace Product.Gameplay.Stages
{
    /// <summary>
    /// Stage logic
    /// </summary>
    public class StageController : MonoBehaviour, IMessageHandler
    {
        [SerializeField]
        private EffectsPlayer lostEffects;

        [SerializeField]
        private EffectsPlayer afterContinueEffects;

        [SerializeField]
        private EffectsPlayer stageClearedEffects;

        [SerializeField]
        private float lostDelay = 1;

        [SerializeField]
        private float afterContinueDelay = 3;

        [SerializeField]
        private float stageClearedDelay = 1.5f;

        private StageModel model;
        private EntitiesModel entitiesModel;

        protected void Awake()
        {
            EntitiesController.OnDoneWithEntity += OnDoneWithEntity;
        }

        // Use this for initialization
        protected void Start()
        {
            model = ServiceLocator.Get<StageModel>();
            entitiesModel = ServiceLocator.Get<EntitiesModel>();

            GlobalMessagesHub.Instance.Subscribe<RequestStartStageMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<MainBlobEatenByMonsterMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<MainBlobShotBlobMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<RequestContinueStageMessage>(this);
        }

        protected void OnDestroy()
        {
            EntitiesController.OnDoneWithEntity -= OnDoneWithEntity;

            GlobalMessagesHub.Instance.Unsubscribe<RequestStartStageMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<MainBlobEatenByMonsterMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<MainBlobShotBlobMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<RequestContinueStageMessage>(this);
        }

        public void OnMessage<T>(T message) where T : class
        {
            Type messageType = message.GetType();
            if (messageType == typeof(RequestStartStageMessage))
            {
                StartStage();
            }
            else if (messageType == typeof(MainBlobEatenByMonsterMessage) || messageType == typeof(MainBlobShotBlobMessage))
            {
                // Being eaten by a monster and shooting a blob both end the stage as a loss.
                OnPlayerLost();
            }
            else if (messageType == typeof(RequestContinueStageMessage))
            {
                ContinueStage();
            }
        }

        [ContextMenu("Start Stage")]
        private void StartStage()
        {
            // The model lookups are repeated here because the context menu can call this before
            // Start.
            if (model == null)
            {
                model = ServiceLocator.Get<StageModel>();
            }

            if (entitiesModel == null)
            {
                entitiesModel = ServiceLocator.Get<EntitiesModel>();
            }

            // All three type models are initialized before the spawning request goes out.
            entitiesModel.BlobPrefab.Model.TypeModel.Initialize();
            model.MonsterType.Initialize();
            entitiesModel.NormalCoinMonsterPrefab.Model.TypeModel.Initialize();
            GlobalMessagesHub.Instance.Dispatch(RequestStartSpawningMessage.instance);
        }

        private void OnPlayerLost()
        {
            if (lostEffects != null)
            {
                lostEffects.Play();
            }

            // Spawning stops at once, while the lost message follows lostDelay seconds later.
            GlobalMessagesHub.Instance.Dispatch(RequestStopSpawningMessage.instance);

            CoroutineUtils.DelaySeconds(this, () => { GlobalMessagesHub.Instance.Dispatch(PlayerLostMessage.instance); }, lostDelay);
        }

        [ContextMenu("Continue Stage")]
        private void ContinueStage()
        {
            if (afterContinueEffects != null)
            {
                afterContinueEffects.Play();
            }

            // Spawning resumes only after afterContinueDelay, and continuing skips entries already
            // marked done.
            CoroutineUtils.DelaySeconds(this, () => { GlobalMessagesHub.Instance.Dispatch(RequestContinueSpawningMessage.instance); }, afterContinueDelay);
        }

        private void OnDoneWithEntity(EntityController entity)
        {
            // Hooked in Awake, so this can run before Start has fetched the model.
            if (model == null)
            {
                model = ServiceLocator.Get<StageModel>();
            }

            int index = entity.SpawningSequenceIndex;

            // Marks the entry this entity was spawned from, so continuing or rescheduling skips
            // it.
            model.SpawningSequence[index].IsDone = true;

            model.EntitiesLeftInStage--;

            // Zero or below counts as cleared: effects play, StageClearedMessage goes out at once,
            // and the advance request follows after stageClearedDelay.
            if (model.EntitiesLeftInStage <= 0)
            {
                if (stageClearedEffects != null)
                {
                    stageClearedEffects.Play();
                }

                GlobalMessagesHub.Instance.Dispatch(StageClearedMessage.instance);
                CoroutineUtils.DelaySeconds(this, () => { GlobalMessagesHub.Instance.Dispatch(RequestAdvanceStageMessage.instance); }, stageClearedDelay);
            }
        }
    }
}
