/*
 * Single query that returns a 2D position; each implementer decides where the position comes from.
 */
using UnityEngine;
using Zaltarex.UI;

namespace Zaltarex.Gameplay {
    public interface IPositionFetcher {
		
        Vector2 GetPosition();

    }
}
