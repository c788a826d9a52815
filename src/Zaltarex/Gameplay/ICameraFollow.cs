/*
 * Camera contract with two ways to take a new target Transform: SetTarget and JumpToTarget.
 */
using UnityEngine;

namespace Zaltarex.Gameplay {
	public interface ICameraFollow {

		void SetTarget (Transform newTarget);
		void JumpToTarget (Transform newTarget);

	}
}
