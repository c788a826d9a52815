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
		
		private Vector2 spawnPosition;
		
		protected override void Spawn(Vector2 spawnPosition)
		{
			this.spawnPosition = spawnPosition;
			// Zero or negative delay spawns at once.
			if (delay <= 0)
			{
				_Spawn();
			}
			else
			{
				// The delay runs on the game controller, so it still fires if this object is
				// disabled.
				CoroutineUtils.DelaySeconds(GameController.Instance, _Spawn, delay);
			}
		}

		private void _Spawn()
		{
			pool.Borrow<IPoolable>(spawnPosition);
		}
	}
}
