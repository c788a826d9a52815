/*
 * Draws a two-point line from this object's position to the destination. With alwaysEnabled set,
 * the line is drawn at once; otherwise it flashes for a few frames after a frame delay.
 */
using System.Collections;
using UnityEngine;

namespace Product.Effects
{
	public class LineRendererEffect : LineBasedEffect
	{
		[SerializeField] private LineRenderer lineRenderer;
		[SerializeField] private int durationInFrames = 1;
		[SerializeField] private int frameDelay;
		[SerializeField] private bool alwaysEnabled;
		
		private Vector2 cachedStartPoint;
		private Vector2 cachedEndPoint;
		
		public override void Play()
		{
			base.Play();
			
			cachedStartPoint = transform.position;
			// A destination that is not in world space is an offset from this object: a position
			// of (2,1) plus (3,0) ends at (5,1).
			cachedEndPoint = destination.relativeToWorld ? destination.Position : (Vector2)transform.position + destination.Position;
			
			if (alwaysEnabled)
			{
				lineRenderer.SetPosition(0, cachedStartPoint);
				lineRenderer.SetPosition(1, cachedEndPoint);
			}
			else
			{
				// The line is hidden first, so a line from an earlier Play does not show during
				// the delay.
				lineRenderer.enabled = false;
				StartCoroutine(DisableAfterDelay());
			}
		}

		/// <summary>
		/// With frameDelay 2 and durationInFrames 1, the line appears after two frames and is
		/// hidden one frame later.
		/// </summary>
		private IEnumerator DisableAfterDelay()
		{
			//Wait for draw time.
			for (int i = 0; i < frameDelay; i++)
			{
				yield return null;
			}
			
			lineRenderer.SetPosition(0, cachedStartPoint);
			lineRenderer.SetPosition(1, cachedEndPoint);
			lineRenderer.enabled = true;

			for (int i = 0; i < durationInFrames; i++)
			{
				yield return null;
			}

			lineRenderer.enabled = false;
		}
	}
}
