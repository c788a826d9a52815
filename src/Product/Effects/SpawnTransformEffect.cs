using Zaltarex;
using Zaltarex.Collections;
using Zaltarex.Utils;
using UnityEngine;

namespace Product.Effects
{
	public class SpawnTransformEffect : SpawnEffectBase
	{
		[SerializeField] private GameObjectPool pool;
		[SerializeField] private float delay;
		
		protected override void Spawn(Vector2 spawnPosition)
		{
			// Zero or negative delay spawns at once.
			if (delay <= 0)
			{
				_Spawn(spawnPosition);
			}
			else
			{
				// The delay runs on the game controller, so it still fires if this object is
				// disabled; each delayed spawn keeps its own position.
				CoroutineUtils.DelaySeconds(GameController.Instance, () => _Spawn(spawnPosition), delay);
			}
		}

		private void _Spawn(Vector2 spawnPosition)
		{
			pool.Borrow<IPoolable>(spawnPosition);
		}
	}
}
