/*
 * Computes a 2D point when the effect plays and hands it to the subclass's Spawn, which decides
 * what appears there. The point starts from the serialized position, optionally shifted by this
 * object's world position and then by a random offset.
 */
using UnityEngine;
using Zaltarex.Utils;

namespace Product.Effects
{
    public abstract class SpawnEffectBase : Effect
    {
        [SerializeField]
        bool isLocalPosition;

        [SerializeField]
        Vector2 position;

        [SerializeField]
        bool useRandomOffset;

        [ConditionalHide(nameof(useRandomOffset), true)]
        [SerializeField]
        MathsUtils.Vector2Range randomOffset;

        public override void Play()
        {
            Vector2 spawnPosition = position;

            if (isLocalPosition)
            {
                // The cast drops z, so position (1,0) on an object at (3,2,5) spawns at (4,2).
                spawnPosition += (Vector2)transform.position;
            }

            if (useRandomOffset)
            {
                // This is added after the local shift, so the random offset applies in both world
                // and local modes.
                spawnPosition += RandomUtils.Range(randomOffset);
            }

            Spawn(spawnPosition);
        }

        protected abstract void Spawn(Vector2 spawnPosition);
    }
}
