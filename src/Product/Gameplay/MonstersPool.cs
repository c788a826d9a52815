/*
 * Picks one of three monster pools from the screen edge of the spawn position and sets the
 * borrowed monster's horizontal facing; HasActiveObjects and ReturnAll cover all three pools.
 */
using Zaltarex.Collections;
using UnityEngine;
using Zaltarex.Gameplay;
using Zaltarex.Network;
using Zaltarex.UI;
using Zaltarex.Gameplay.UI;
using Zaltarex.GameState;

namespace Product.Gameplay {
	public class MonstersPool : MonoBehaviour {
		//
		// Fields
		//
		public GameObjectPool sidePool;
		public GameObjectPool upPool;
		public GameObjectPool downPool;

		public bool HasActiveObjects() {
			return sidePool.HasActiveObjects() || upPool.HasActiveObjects() || downPool.HasActiveObjects();
		}

		public void ReturnAll() {
			sidePool.ReturnAll();
			upPool.ReturnAll();
			downPool.ReturnAll();
		}

		public Monster Borrow(params object[] activateParams) {

			// The first parameter must be the spawn position as a Vector2; the whole array goes on
			// to the monster's Activate.
			Vector2 spawnPos = (Vector2) activateParams[0];

			GameObjectPool poolToUse = sidePool;
			bool flipX = false;

			switch(Incoming.GetDirection(spawnPos)) {
				case UIMovable.ScreenEdge.Left:
					flipX = true;
					break;
				case UIMovable.ScreenEdge.Top:
					poolToUse = upPool;
					break;
				case UIMovable.ScreenEdge.Bottom:
					poolToUse = downPool;
					break;
			}

			Monster monster = poolToUse.Borrow<Monster>(activateParams);

			Vector3 scale = monster.transform.localScale;

			// Only the sign of x changes: a scale x of 1.5 becomes -1.5 for the Left edge and 1.5
			// for any other edge.
			if(flipX) {
				scale.x = -Mathf.Abs(scale.x);
			}
			else {
				scale.x = Mathf.Abs(scale.x);
			}

			monster.transform.localScale = scale;

			return monster;
		}
	}
}
