/*
 * Supplies a 2D target position for gameplay code through one query method.
 */
using UnityEngine;

namespace Product.Gameplay{
	public interface ITargetModel {
		Vector2 GetTargetPosition ();
	}
}
