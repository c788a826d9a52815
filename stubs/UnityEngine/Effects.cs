// Stand-in for Unity's particle systems, line and trail renderers and the camera: holders that keep what is set and draw nothing; the camera does the orthographic screen-to-world maths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct Burst
		{
			public float time;
			public MinMaxCurve count;
			public Burst(float time, float count) { this.time = time; this.count = count; }
		}

		/// <summary>A view over its system: setting a copy's values changes the system.</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }

			public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return system.rateOverTime; } set { system.rateOverTime = value; } }
			public MinMaxCurve rateOverDistance { get { return system.rateOverDistance; } set { system.rateOverDistance = value; } }
			public void SetBursts(Burst[] bursts) { system.bursts = bursts; }
		}

		internal bool emissionEnabled = true;
		internal MinMaxCurve rateOverTime, rateOverDistance;
		internal Burst[] bursts = new Burst[0];

		public EmissionModule emission { get { return new EmissionModule(this); } }
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Play() here starts only this system, whereas Unity's Play() also plays child systems by
		/// default.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren)
		{
			if (!withChildren) Play();
			else foreach (var system in GetComponentsInChildren<ParticleSystem>()) system.Play();
		}
		public void Stop() { isPlaying = false; }
	}

	public class LineRenderer : Renderer
	{
		readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { Vector3 p; positions.TryGetValue(index, out p); return p; }
	}

	public class TrailRenderer : Renderer
	{
		public void Clear() {}
	}

	/// <summary>An orthographic camera looking down the z axis at its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;

		public static Camera main
		{
			get
			{
				var tagged = GameObject.FindGameObjectWithTag("MainCamera");
				return tagged != null ? tagged.GetComponent<Camera>() : null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// This stub uses orthographic maths even when orthographic is false; Unity projects
		/// through the perspective frustum in that case.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var unitsPerPixel = 2f * orthographicSize / Screen.height;
			var centre = transform.position;
			return new Vector3(centre.x + (position.x - Screen.width / 2f) * unitsPerPixel, centre.y + (position.y - Screen.height / 2f) * unitsPerPixel, centre.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var pixelsPerUnit = Screen.height / (2f * orthographicSize);
			var centre = transform.position;
			return new Vector3((position.x - centre.x) * pixelsPerUnit + Screen.width / 2f, (position.y - centre.y) * pixelsPerUnit + Screen.height / 2f, position.z - centre.z);
		}
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
		public string oldName { get; private set; }
	}
}
