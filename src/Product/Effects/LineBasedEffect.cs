/*
 * Base for effects that run from an origin to a destination. Play only places movedObject at
 * origin, in world space when relativeToWorld is set and in local space otherwise.
 */
using UnityEngine;

namespace Product.Effects
{
	public class LineBasedEffect : Effect
	{
		[SerializeField] protected Transform movedObject;
		[SerializeField] protected TargetPoint origin;
		[SerializeField] protected TargetPoint destination;
		
		public override void Play()
		{
			if (origin.relativeToWorld)
			{
				movedObject.position = origin.Position;
			}
			else
			{
				movedObject.localPosition = origin.Position;
			}
		}
	}
}
