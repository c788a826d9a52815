/*
 * Snaps this object to the destination point, setting the world position when relativeToWorld is
 * set and the local position otherwise.
 */
using Zaltarex;

namespace Product.Effects {
	public class MoveToPositionEffect : Effect {

		[UnityEngine.SerializeField] protected TargetPoint m_destination;

		public override void Play() {
			if (m_destination.relativeToWorld) {
				transform.position = m_destination.Position;
			} else {
				transform.localPosition = m_destination.Position;
			}
		}
	}
}
