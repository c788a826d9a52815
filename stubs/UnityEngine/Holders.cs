// Stand-in for Unity's animation and canvas holders: they keep what is set and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object {}

	public struct AnimatorStateInfo
	{
		public int shortNameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
	}

	/// <summary>Keeps the parameters and the last state played; it animates nothing.</summary>
	public class Animator : Behaviour
	{
		public readonly Dictionary<int, object> Parameters = new Dictionary<int, object>();
		int currentState;
		float currentTime;

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public static int StringToHash(string name)
		{
			unchecked
			{
				var hash = (int)2166136261;
				foreach (var c in name) hash = (hash ^ c) * 16777619;
				return hash;
			}
		}

		public void SetTrigger(int id) { Parameters[id] = true; }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { Parameters.Remove(id); }
		public void SetInteger(int id, int value) { Parameters[id] = value; }
		public void SetBool(int id, bool value) { Parameters[id] = value; }
		public void SetFloat(int id, float value) { Parameters[id] = value; }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		/// <summary>
		/// The layer is ignored and the time stays as given; Unity plays the state and advances
		/// normalizedTime.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime) { currentState = stateNameHash; currentTime = normalizedTime; }
		public void Play(string stateName) { Play(StringToHash(stateName)); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { shortNameHash = currentState, normalizedTime = currentTime }; }
	}
}

namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public float fillAmount { get; set; } = 1f;
	}
}
