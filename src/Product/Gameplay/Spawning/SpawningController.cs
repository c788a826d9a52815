/*
 * Builds a stage's spawn points and timed spawning sequence, then spawns entities from per-type
 * object pools on a coroutine schedule. Start, stop and continue requests arrive as hub messages.
 * StartSpawning regenerates the points, then the sequence, prepares pools and arms the first spawn
 * after FirstSpawnDelay. SpawnAndSchedule spawns the entry at spawningSequenceEntryIndex, advances
 * the index and re-arms itself for the next entry's time, measured from startTime. The index,
 * startTime and the single spawningCoroutine handle are the state these steps share, and the
 * sequence's IsDone flags let ContinueSpawning resume past finished entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex;
using Zaltarex.Collections;
using Zaltarex.Messages;
using Zaltarex.Utils;
using Product.Gameplay.Entities;
using Product.Gameplay.Difficulty;
using Product.Gameplay.Stages;

namespace Product.Gameplay.Spawning
{
    /// <summary>
    /// Spawning logic for stages
    /// </summary>
    public class SpawningController : MonoBehaviour, IMessageHandler
    {
        [SerializeField]
        private SpawningModel spawningModel;

        [SerializeField]
        private Transform entityPoolsHolder;

        [SerializeField]
        private StageModel stageModel;

        /// <summary>
        /// Index of the next sequence entry to spawn; after the last entry, SpawnAndSchedule leaves
        /// it equal to the sequence length.
        /// </summary>
        [Header("Runtime")]
        [SerializeField]
        private int spawningSequenceEntryIndex;

        /// <summary>
        /// One pool per entity type, keyed by the type model's instance ID; PrepareToSpawnEntity
        /// fills it and SpawnEntity reads it.
        /// </summary>
        Dictionary<int, GameObjectPool> entityPools = new Dictionary<int, GameObjectPool>();

        /// <summary>
        /// The pending delayed call to SpawnAndSchedule, or null when nothing is scheduled;
        /// StopSpawning cancels it.
        /// </summary>
        Coroutine spawningCoroutine;

        /// <summary>
        /// Game time that corresponds to sequence time zero; each entry's SpawningTime is measured
        /// from here.
        /// </summary>
        float startTime;

        EntitiesModel entitiesModel;
        EntitiesController entitiesController;

        protected void Start()
        {
            entitiesModel = ServiceLocator.Get<EntitiesModel>();
            entitiesController = ServiceLocator.Get<EntitiesController>();

            GlobalMessagesHub.Instance.Subscribe<RequestStartSpawningMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<RequestStopSpawningMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<RequestContinueSpawningMessage>(this);
        }

        protected void OnDestroy()
        {
            GlobalMessagesHub.Instance.Unsubscribe<RequestStartSpawningMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<RequestStopSpawningMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<RequestContinueSpawningMessage>(this);
        }

        /// <summary>
        /// Dispatches on the message's runtime type; types not listed are ignored.
        /// </summary>
        public void OnMessage<T>(T message) where T : class
        {
            Type messageType = message.GetType();
            if (messageType == typeof(RequestStartSpawningMessage))
            {
                StartSpawning();
            }
            else if (messageType == typeof(RequestStopSpawningMessage))
            {
                StopSpawning();
            }
            else if (messageType == typeof(RequestContinueSpawningMessage))
            {
                ContinueSpawning();
            }
        }

        private void StartSpawning()
        {
            // Hands back every entity still borrowed from the pools before the stage is rebuilt.
            ReturnAll();

            // Points must exist before the sequence, because GenerateSpawningSequence gives each
            // entry one of stageModel.SpawningPoints.
            GenerateSpawnPoints();
            GenerateSpawningSequence();
            
            // Pools are needed for blobs, the stage's monster and the coin monster. SpawnEntity
            // looks pools up with the dictionary indexer, so a type with no prepared pool would
            // throw.
            PrepareToSpawnEntity(entitiesModel.BlobPrefab);

            EntityController monsterPrefab = entitiesModel.NormalMonsterPrefab;
           
            // The stage's monster type picks the prefab: the normal monster, unless a boss prefab
            // has the same type model; with no match the normal prefab is kept.
            if (stageModel.MonsterType != monsterPrefab.Model.TypeModel)
            {
                foreach (EntityController bossPrefab in entitiesModel.BossesPrefabs)
                {
                    if (stageModel.MonsterType == bossPrefab.Model.TypeModel)
                    {
                        monsterPrefab = bossPrefab;
                        break;
                    }
                }
            }

            PrepareToSpawnEntity(monsterPrefab);

            //coin monster

            EntityController coinMonsterPrefab = entitiesModel.NormalCoinMonsterPrefab;
            PrepareToSpawnEntity(coinMonsterPrefab);
            

            // Cancels any schedule left from an earlier run, so only one spawn chain is active.
            StopSpawning();
            stageModel.ResetStage();

            spawningSequenceEntryIndex = 0;
            // Aligns sequence time zero with the first spawn: with FirstSpawnDelay 1 and Time.time
            // 20, startTime is 21 and the entry at SpawningTime 0 spawns at 21.
            startTime = spawningModel.FirstSpawnDelay + Time.time;
            spawningCoroutine = CoroutineUtils.DelaySeconds(this, SpawnAndSchedule, spawningModel.FirstSpawnDelay);
            GlobalMessagesHub.Instance.Dispatch(SpawningStartedMessage.instance);
        }

        private void ContinueSpawning()
        {
            ReturnAll();

            var i = 0;
            SpawningSequenceEntry[] sequence = stageModel.SpawningSequence;

            // Stops at the first entry not done, or at the saved index, so entries at or after the
            // saved index are never skipped here; it stops at the last entry at the latest, which
            // SpawnCurrentEntry skips if done.
            for (; i < Mathf.Min(spawningSequenceEntryIndex, sequence.Length - 1) && sequence[i].IsDone; ++i)
            {

            }

            spawningSequenceEntryIndex = i;
            // Shifts startTime back so the resumed entry counts as due when the delay ends. With
            // delay 1, Time.time 50 and SpawningTime 20, startTime is 31, so entry i spawns at 51,
            // and a next entry at SpawningTime 22 is scheduled 2 seconds later.
            startTime = spawningModel.FirstSpawnDelay + Time.time - sequence[i].SpawningTime;
            spawningCoroutine = CoroutineUtils.DelaySeconds(this, SpawnAndSchedule, spawningModel.FirstSpawnDelay);
        }

        /// <summary>
        /// Does nothing when no spawn is pending, so callers may call it unconditionally.
        /// </summary>
        private void StopSpawning()
        {
            if (spawningCoroutine == null)
                return;

            StopCoroutine(spawningCoroutine);
            spawningCoroutine = null;
        }

        /// <summary>
        /// Spawns the entry at the current index after moving the index forward past entries
        /// already marked done. The moved index is kept, so SpawnAndSchedule continues after the
        /// entry actually spawned.
        /// </summary>
        private void SpawnCurrentEntry()
        {
            StopSpawning();

            SpawningSequenceEntry[] sequence = stageModel.SpawningSequence;
            SpawningSequenceEntry entry = sequence[spawningSequenceEntryIndex];

            while (entry.IsDone && spawningSequenceEntryIndex + 1 < sequence.Length)
            {
                spawningSequenceEntryIndex++;
                entry = sequence[spawningSequenceEntryIndex];
            }

            if (entry.IsDone) //if last index already done already
            {
                return;
            }

            var point = entry.Point;
            // Coin monsters come only from monster points, and only when the stage model reports
            // one is due now.
            bool spawnCoin = !point.IsSpawningBlobs && stageModel.ShouldSpawnCoinMonsterNow();

            // The sequence index travels with the spawn so the entity can be matched back to its
            // entry, as StageController does when it sets IsDone.
            SpawnEntity(entry.Entity, point.SpawnPosition, point.TargetPosition, spawningSequenceEntryIndex, spawnCoin);
        }

        /// <summary>
        /// Borrows an entity of the given type from its pool and registers it with the entities
        /// controller; parentMonster, when given, supplies its current position, otherwise
        /// Vector2.zero is passed.
        /// </summary>
        public void SpawnEntity(EntityTypeModel entityType, Vector2 spawnPoint, Vector2 spawnTarget, int spawningSequenceEntryIndex, bool hasCoin, Transform parentMonster = null)
        {
            // Same key that PrepareToSpawnEntity uses, the type model's instance ID, so the pool
            // must already exist.
            int key = entityType.GetInstanceID();
            GameObjectPool pool = entityPools[key];

            var entity = pool.Borrow<EntityController>(spawnPoint, spawnTarget, spawningSequenceEntryIndex, hasCoin, parentMonster != null ? (Vector2)parentMonster.position : Vector2.zero);
            entitiesController.RegisterEntity(entity);
        }

        /// <summary>
        /// Body of each delayed call: spawn the current entry, advance, then schedule the next one.
        /// </summary>
        private void SpawnAndSchedule()
        {
            // The delayed call that invoked this has finished, so the handle is dropped before
            // StopSpawning inside SpawnCurrentEntry checks it.
            spawningCoroutine = null;

            SpawnCurrentEntry();

            spawningSequenceEntryIndex++;

            // Past the end, nothing more is scheduled and the index rests at the sequence length.
            if (spawningSequenceEntryIndex >= stageModel.SpawningSequence.Length)
            {
                spawningSequenceEntryIndex = stageModel.SpawningSequence.Length;
                return;
            }

            SpawningSequenceEntry entry = stageModel.SpawningSequence[spawningSequenceEntryIndex];
            // The delay is the entry's sequence time minus the time already elapsed: with
            // startTime 10, Time.time 12 and SpawningTime 3.5, the next call is 1.5 seconds away.
            float delay = entry.SpawningTime - (Time.time - startTime);

            spawningCoroutine = CoroutineUtils.DelaySeconds(this, SpawnAndSchedule, delay);
        }

        /// <summary>
        /// Creates one pool per entity type on first request; a request for a type already pooled
        /// returns early.
        /// </summary>
        private void PrepareToSpawnEntity(EntityController entityPrefab)
        {
            int key = entityPrefab.Model.TypeModel.GetInstanceID();

            if (entityPools.ContainsKey(key))
                return;

            // The pool lives on a new child object under entityPoolsHolder, named after the
            // prefab.
            GameObject poolObject = new GameObject(entityPrefab.name, typeof(GameObjectPool));
            poolObject.transform.SetParent(entityPoolsHolder);

            var pool = poolObject.GetComponent<GameObjectPool>();
            pool.pooledObjectPrefab = entityPrefab.gameObject;
            pool.increaseBy = 2;
            pool.poolSize = 3;

            entityPools[key] = pool;
        }

        private void ReturnAll()
        {
            foreach (var poolEntry in entityPools)
            {
                poolEntry.Value.ReturnAll();
            }
        }

        //gen
        [ContextMenu("Generate Spawn Points")]
        private void GenerateSpawnPoints()
        {
            // Random points are built only when the stage asks for them. The radius pass below
            // runs either way and places existing or new points around the game center.
            if (stageModel.GenerateRandomSpawnPoints)
            {
                // Three flags per sector, indexed like SectorAngles: chosen for blobs, chosen for
                // monsters, and chosen at all.
                bool[] sectorsBlob = new bool[spawningModel.SectorAngles.Length];
                bool[] sectorsMonster = new bool[sectorsBlob.Length];
                bool[] sectorsSelected = new bool[sectorsBlob.Length];

                // Each pick is uniform and may repeat, so there can be fewer distinct blob sectors
                // than BlobsSectorsToSelect.
                for (int i = 0; i < spawningModel.BlobsSectorsToSelect; ++i)
                {
                    int selectedIndex = UnityEngine.Random.Range(0, sectorsBlob.Length);
                    sectorsBlob[selectedIndex] = true;

                    sectorsSelected[selectedIndex] = true;
                }

                bool hadMonsterExtra = false;
                // Makes at least MonstersSectorsToSelect picks, then keeps picking until one pick
                // lands on a sector that no earlier blob or monster pick had chosen.
                for (int i = 0; i < spawningModel.MonstersSectorsToSelect || !hadMonsterExtra; ++i)
                {
                    int selectedIndex = UnityEngine.Random.Range(0, sectorsMonster.Length);
                    sectorsMonster[selectedIndex] = true;

                    if (!hadMonsterExtra && !sectorsSelected[selectedIndex])
                    {
                        hadMonsterExtra = true;
                    }

                    sectorsSelected[selectedIndex] = true;
                }

                int monstersCount = 0;
                int blobsCount = 0;

                // Each point holds an angle in Key and, in Value, whether it spawns blobs.
                bool isBlob = false;
                List<KeyValue<float, bool>> spawningPoints = new List<KeyValue<float, bool>>();

                for (int i = 0;i < sectorsSelected.Length; ++i)
                {
                    if (!sectorsSelected[i])
                    {
                        continue;
                    }

                    MathsUtils.FloatRange range = spawningModel.SectorAngles[i];
                    int pointsPerSector = RandomUtils.Range(spawningModel.SpawnPointsPerSector);
                    // A sector chosen for both kinds first gets one monster point and one blob
                    // point, then each of its remaining points gets a random kind; other sectors
                    // give every point the sector's single kind.
                    bool isBoth = sectorsBlob[i] && sectorsMonster[i];

                    if (isBoth)
                    {
                        float angle = RandomUtils.Range(range);

                        isBlob = false;
                        spawningPoints.Add(new KeyValue<float, bool>(angle, isBlob));

                        angle = RandomUtils.Range(range);

                        isBlob = true;
                        spawningPoints.Add(new KeyValue<float, bool>(angle, isBlob));

                        pointsPerSector -= 2;

                        monstersCount++;
                        blobsCount++;
                    }

                    for (int j = 0; j < pointsPerSector; ++j)
                    {
                        float angle = RandomUtils.Range(range);
                        isBlob = isBoth ? RandomUtils.RandBool() : sectorsBlob[i];

                        spawningPoints.Add(new KeyValue<float, bool>(angle, isBlob));

                        if (isBlob)
                        {
                            monstersCount++;
                        }
                        else
                        {
                            blobsCount++;
                        }
                    }
                }
                
                // Orders points by ascending angle so the spacing pass compares neighbours.
                spawningPoints.Sort((KeyValue<float, bool> lhs, KeyValue<float, bool> rhs) => Mathf.RoundToInt((lhs.Key - rhs.Key) * 1000));

                float lastAngle = spawningPoints[0].Key;
                // Spacing pass: a point closer than MinAngleBetweenSpawnPoints to the previous
                // kept point is pushed to exactly that distance if it stays inside its own sector,
                // and removed otherwise. With a minimum of 15 and the previous point at 40, a
                // point at 50 in sector 30 to 60 moves to 55; in sector 30 to 52 it is removed.
                for (int i = 1; i < spawningPoints.Count; ++i)
                {
                    float angle = spawningPoints[i].Key;
                    float angleDelta = angle - lastAngle;

                    if (angleDelta < spawningModel.MinAngleBetweenSpawnPoints)
                    {
                        float newAngle = lastAngle + spawningModel.MinAngleBetweenSpawnPoints;
                        bool checkForBorder = false;

                        // Only the first sector range containing the angle is checked; an angle in
                        // no sector is simply shifted.
                        foreach(MathsUtils.FloatRange range in spawningModel.SectorAngles)
                        {
                            if (range.IsInRange(angle))
                            {
                                if (!range.IsInRange(newAngle))
                                {
                                    checkForBorder = true;
                                    isBlob = spawningPoints[i].Value;

                                    // When the removed point and its neighbour differ in kind and
                                    // the removed kind equals (monstersCount < blobsCount), the
                                    // neighbour takes the removed point's kind, and the count
                                    // decremented below is for the neighbour's old kind.
                                    if (spawningPoints[i].Value != spawningPoints[i - 1].Value && spawningPoints[i].Value == (monstersCount < blobsCount))
                                    {
                                        spawningPoints[i - 1].Value = spawningPoints[i].Value;
                                        isBlob = !isBlob;
                                    }
                                }
                                break;
                            }
                        }

                        if (checkForBorder)
                        {
                            if (isBlob)
                            {
                                monstersCount--;
                            }
                            else
                            {
                                blobsCount--;
                            }

                            spawningPoints.RemoveAt(i);
                            // Stepping back keeps i on the next point, while lastAngle stays at
                            // the previous kept point.
                            i--;
                        }
                        else
                        {
                            spawningPoints[i].Key = newAngle;
                        }
                    }

                    lastAngle = spawningPoints[i].Key;
                }

                SpawningPointModel[] pointModels = new SpawningPointModel[spawningPoints.Count];

                for (int i = 0; i < spawningPoints.Count; i++)
                {
                    KeyValue<float, bool> point = spawningPoints[i];

                    float angle = point.Key;
                    isBlob = point.Value;

                    // Angles are in degrees and become a unit direction from the +x axis; the
                    // radius pass below sets the actual distance.
                    Vector2 position = MathsUtils.RotateInDegrees(Vector2.right, angle);

                    SpawningPointModel pointModel = new SpawningPointModel();
                    pointModel.SpawnPosition = position;
                    pointModel.IsSpawningBlobs = isBlob;

                    pointModels[i] = pointModel;
                }

                // The old sequence's entries refer to the replaced points, so it is cleared;
                // StartSpawning rebuilds it right after.
                stageModel.SpawningSequence = default;
                stageModel.SpawningPoints = pointModels;
            }

            // This can run from the context menu before Start has fetched the entities model.
            if (entitiesModel == null)
            {
                entitiesModel = ServiceLocator.Get<EntitiesModel>();
            }

            float blobRadius = entitiesModel.BlobPrefab.Model.TypeModel.Radius;
            float monsterRadius = stageModel.MonsterType.Radius;

            foreach (var point in stageModel.SpawningPoints)
            {
                // The offset from the game center gives the direction. The spawn distance is
                // SpawningRadius plus the radius of the entity the point spawns, and the target
                // lies on the same ray at the blob save radius or the monster eat radius.
                Vector2 spawnPos = point.SpawnPosition - spawningModel.GameCenterPosition;
                float spawningRadius = spawningModel.SpawningRadius + (point.IsSpawningBlobs ? blobRadius : monsterRadius);
                float targetRadius = point.IsSpawningBlobs ? spawningModel.BlobsSaveRadius : spawningModel.MonstersEatRadius;

                spawnPos = spawnPos.GetWithMagnitude(spawningRadius);
                point.SpawnPosition = spawnPos + spawningModel.GameCenterPosition;

                point.TargetPosition = spawnPos.GetWithMagnitude(targetRadius) + spawningModel.GameCenterPosition;
            }
        }

        /// <summary>
        /// Builds the stage's entry list: which entity each entry spawns, its reaction time, its
        /// spawn time and its point. It can also run from the context menu.
        /// </summary>
        [ContextMenu("Generate Spawning Sequence")]
        private void GenerateSpawningSequence()
        {
            StageDifficultyModel difficultyModel = stageModel.DifficultyModel;
            int entitiesInStage = difficultyModel.CalculateEntitiesInStage();

            // The blob count rounds randomly: the floor of the exact share plus one with a chance
            // weighted by the fraction. A share of 0.3 of 12 entities gives 3.6, so 3 blobs and
            // sometimes 4.
            float blobsExact = difficultyModel.BlobsPercentOutOfTotalEntities * entitiesInStage;
            int blobsCount = Mathf.FloorToInt(blobsExact);
            blobsCount += RandomUtils.RandBool(blobsExact - blobsCount)? 1 : 0;

            if (entitiesModel == null)
            {
                entitiesModel = ServiceLocator.Get<EntitiesModel>();
            }

            EntityTypeModel blobPrefabType = entitiesModel.BlobPrefab.Model.TypeModel;
            EntityTypeModel monsterType = stageModel.MonsterType;

            SpawningSequenceEntry[] sequence = new SpawningSequenceEntry[entitiesInStage];
            stageModel.SpawningSequence = sequence;

            for (int i = 0;i < sequence.Length; i++)
            {
                sequence[i] = new SpawningSequenceEntry() { Entity = monsterType };
            }

            // Blobs go no earlier than MinBlobSpawnIndex, lowered when needed so enough slots
            // remain for every blob.
            int minBlobIndex = Mathf.Min(spawningModel.MinBlobSpawnIndex, entitiesInStage - blobsCount);

            for (var i = 0; i < blobsCount; i++)
            {
                // targetIndex picks among the slots from minBlobIndex on that still hold monsters,
                // and the walk below skips blob slots while counting. With 6 entries, minBlobIndex
                // 2 and a blob already at 3, the free slots are 2, 4 and 5, and targetIndex 1
                // lands on 4.
                int targetIndex = UnityEngine.Random.Range(0, sequence.Length - i - minBlobIndex);

                var j = minBlobIndex;

                while (targetIndex > 0 || sequence[j].Entity == blobPrefabType)
                {
                    if (sequence[j].Entity != blobPrefabType)
                    {
                        targetIndex--;
                    }

                    j++;
                }

                sequence[j].Entity = blobPrefabType;
            }

            // Entries are class instances, so setting fields on the local variable changes the
            // entry in the array.
            for (var i = 0; i < sequence.Length; i++)
            {
                SpawningSequenceEntry entry = sequence[i];

                entry.DesiredReactionTime = RandomUtils.Range(entry.Entity == blobPrefabType ? difficultyModel.AfterBlobReactionTime : difficultyModel.AfterMonsterReactionTime);
            }

            // Each entry is timed to reach the center DesiredReactionTime after the previous one
            // reaches it. If the previous entry spawns at 0 and takes 4 seconds, a reaction time
            // of 1.5 makes the next arrive at 5.5, and if it takes 2 seconds it spawns at 3.5.
            SpawningSequenceEntry lastEntry = sequence[0];
            lastEntry.SpawningTime = 0;

            for (var i = 1; i < sequence.Length; i++)
            {
                SpawningSequenceEntry entry = sequence[i];

                float spawnTime = lastEntry.ReachTargetTime + lastEntry.DesiredReactionTime;
                entry.SpawningTime = spawnTime - entry.Entity.TimeToReachCenter;
                lastEntry = entry;
            }

            // Entities of different speeds can put spawn times out of order, so entries are sorted
            // by spawn time before points are assigned and before spawning walks them in order.
            Array.Sort(sequence, (SpawningSequenceEntry lhs, SpawningSequenceEntry rhs) => Mathf.RoundToInt((lhs.SpawningTime - rhs.SpawningTime) * 1000));

            SpawningPointModel lastPoint = RandomUtils.ChooseRandom(stageModel.SpawningPoints);
            SpawningPointModel point = lastPoint;

            for (var i = 0; i < sequence.Length; i++)
            {
                SpawningSequenceEntry entry = sequence[i];

                bool isBlobSpawning = entry.Entity == blobPrefabType;

                // The kind must match, so rerolling continues until blob entries get blob points
                // and monster entries get monster points; a repeat of the previous point is
                // rerolled only up to three times.
                for (int j = 0; j < 3 && point == lastPoint || point.IsSpawningBlobs != isBlobSpawning; j++)
                {
                    point = RandomUtils.ChooseRandom(stageModel.SpawningPoints);
                }

                entry.Point = point;
                lastPoint = point;
            }
        }
    }
}
