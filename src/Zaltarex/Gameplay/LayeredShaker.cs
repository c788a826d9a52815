using System.Collections.Generic;
using UnityEngine;

namespace Zaltarex.Gameplay
{
	/// <summary>
	/// Shakes this object (the camera) around its rest position. Shakes started together add up,
	/// each as a layer that fades out linearly over its own duration.
	/// </summary>
	public class LayeredShaker : MonoBehaviour
	{
		private class Layer
		{
			public float amount;
			public float duration;
			public float startTime;
		}

		private readonly List<Layer> layers = new List<Layer>();
		private Vector3 restPosition;

		protected void Awake()
		{
			restPosition = transform.localPosition;
		}

		public void Shake(float amount, float duration)
		{
			layers.Add(new Layer { amount = amount, duration = duration, startTime = Time.time });
		}

		protected void LateUpdate()
		{
			float strength = 0f;
			for (int i = layers.Count - 1; i >= 0; i--)
			{
				Layer layer = layers[i];
				float left = 1f - (Time.time - layer.startTime) / layer.duration;
				if (left <= 0f)
				{
					layers.RemoveAt(i);
					continue;
				}
				strength += layer.amount * left;
			}

			transform.localPosition = restPosition + (Vector3)(Random.insideUnitCircle * strength);
		}
	}
}
