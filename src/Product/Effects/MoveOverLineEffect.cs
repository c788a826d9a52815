/*
 * Moves an object in a straight line from origin to destination over a fixed number of frames
 * after a frame delay, with its TrailRenderer on only during the move. Play places the object
 * through the base class, caches both end points, then starts the coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Product.Effects
{
	public class MoveOverLineEffect : LineBasedEffect
	{
		[SerializeField] private int movementDurationInFrames = 1;
		[SerializeField] private int frameDelay;

		[SerializeField] private bool moveLocalPos;
		
		private Vector2 cachedStartTarget;
		private Vector2 cachedEndTarget;
		
		private TrailRenderer trailRenderer;
		
		protected void Awake()
		{
			// movedObject must carry a TrailRenderer. It starts off so that placing the object at
			// origin draws no trail.
			trailRenderer = movedObject.GetComponent<TrailRenderer>();
			trailRenderer.enabled = false;
		}

		public override void Play()
		{
			base.Play();
			
			cachedStartTarget = movedObject.position;
			// A destination that is not in world space is an offset from the object's starting
			// position.
			cachedEndTarget = destination.relativeToWorld ? destination.Position : (Vector2)movedObject.position + destination.Position;
			
			StartCoroutine(MovePositionOverLine());
		}
		
		private IEnumerator MovePositionOverLine()
		{
			trailRenderer.enabled = true;
			// Runs frameDelay+movementDurationInFrames+1 frames. With delay 2 and duration 4,
			// moves happen on iterations 2 to 6 at fractions 0, 0.25, 0.5, 0.75 and 1, so the
			// object ends exactly at the end point.
			for (int waited = 0, moved = 0; waited <= frameDelay + movementDurationInFrames; ++waited)
			{
				if (waited >= frameDelay)
				{
					if (moveLocalPos)
					{
						movedObject.localPosition = cachedStartTarget + (float)moved / (float)movementDurationInFrames * (cachedEndTarget - cachedStartTarget);
					}
					else 
					{
						movedObject.position = cachedStartTarget + (float)moved / (float)movementDurationInFrames * (cachedEndTarget - cachedStartTarget);
					}

					++moved;
				}
				
				yield return null;
			}
			
			trailRenderer.enabled = false;
			// Clearing drops the recorded trail points, so the next move does not join onto the
			// old trail.
			trailRenderer.Clear();
		}
	}
}
