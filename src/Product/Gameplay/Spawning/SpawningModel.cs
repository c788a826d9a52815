/*
 * Tuning asset read by SpawningController, plus the data classes it builds for spawn points and
 * spawning sequence entries.
 */
using System;
using UnityEngine;
using Product.Gameplay.Entities;
using Zaltarex.Utils;

namespace Product.Gameplay.Spawning
{
    [CreateAssetMenu(menuName = "Hopeless/Spawning/SpawningModel", fileName = "SpawningModel")]
    public class SpawningModel : ScriptableObject
    {
        [SerializeField]
        private Vector2 gameCenterPosition;

        /// <summary>
        /// Angle ranges in degrees, one per sector; sector indices in GenerateSpawnPoints refer to
        /// this array.
        /// </summary>
        [SerializeField]
        private MathsUtils.FloatRange[] sectorAngles;

        /// <summary>
        /// Sampled once per selected sector to give its point count.
        /// </summary>
        [SerializeField]
        private MathsUtils.IntRange spawnPointsPerSector;

        /// <summary>
        /// Base distance of spawn positions from the game center; each entity's own radius is added
        /// to it.
        /// </summary>
        [SerializeField]
        private float spawningRadius = 3.5f;

        /// <summary>
        /// Distance from the center where blobs are saved
        /// </summary>
        [Tooltip("Distance from the center where blobs are saved")]
        [SerializeField]
        private float blobsSaveRadius = 0.5f;

        /// <summary>
        /// Distance from the center where monsters eat the main blob
        /// </summary>
        [Tooltip("Distance from the center where monsters eat the main blob")]
        [SerializeField]
        private float monstersEatRadius = 0.3f;

        /// <summary>
        /// Number of random sector picks for blobs; repeated picks can leave fewer sectors.
        /// </summary>
        [SerializeField]
        private int blobsSectorsToSelect = 2;

        [SerializeField]
        private int monstersSectorsToSelect = 3;

        /// <summary>
        /// In degrees; neighbouring points closer than this are shifted or dropped.
        /// </summary>
        [SerializeField]
        private float minAngleBetweenSpawnPoints = 15;

        /// <summary>
        /// Wait before the first spawn, both when starting and when continuing.
        /// </summary>
        [SerializeField]
        private float firstSpawnDelay = 1f;

        /// <summary>
        /// Earliest sequence slot a blob may take, lowered when the blobs would not otherwise fit.
        /// </summary>
        [SerializeField]
        private int minBlobSpawnIndex = 2;

        public Vector2 GameCenterPosition => gameCenterPosition;

        public float SpawningRadius => spawningRadius;
        public float BlobsSaveRadius => blobsSaveRadius;
        public float MonstersEatRadius => monstersEatRadius;

        public MathsUtils.FloatRange[] SectorAngles => sectorAngles;

        public int BlobsSectorsToSelect => blobsSectorsToSelect;
        public int MonstersSectorsToSelect => monstersSectorsToSelect;

        public MathsUtils.IntRange SpawnPointsPerSector => spawnPointsPerSector;

        public float MinAngleBetweenSpawnPoints => minAngleBetweenSpawnPoints;

        public float FirstSpawnDelay => firstSpawnDelay;

        public int MinBlobSpawnIndex => minBlobSpawnIndex;
    }

    [Serializable]
    public class SpawningPointModel
    {
        /// <summary>
        /// Holds a unit direction when first generated, then becomes a world position in
        /// GenerateSpawnPoints.
        /// </summary>
        public Vector2 SpawnPosition;
        public Vector2 TargetPosition;
        public bool IsSpawningBlobs;
    }

    [Serializable]
    public class SpawningSequenceEntry
    {
        public SpawningPointModel Point;

        public EntityTypeModel Entity;
        public EntityController EntityInstance;

        /// <summary>
        /// Seconds after the controller's start time at which this entry spawns.
        /// </summary>
        public float SpawningTime;
        public float DesiredReactionTime;

        /// <summary>
        /// Set by StageController when the spawned entity is done; spawning skips entries marked
        /// done.
        /// </summary>
        [ReadOnly]
        public bool IsDone;

        /// <summary>
        /// Spawn time plus the entity type's travel time to the center.
        /// </summary>
        public float ReachTargetTime
        {
            get
            {
                return Entity.TimeToReachCenter + SpawningTime;
            }
        }
    }
}
