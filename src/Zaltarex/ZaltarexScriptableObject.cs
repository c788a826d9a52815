namespace Zaltarex
{
	using UnityEngine;

	/// <summary>
	/// Base <c>ScriptableObject</c> that supports general Unity API events.
	/// </summary>
	public abstract class ZaltarexScriptableObject : ScriptableObject
	{
		/// <summary>
		/// Empty defaults, so subclasses override only the events they need.
		/// </summary>
		public virtual void OnGameAwake() {}

		public virtual void OnGameLateAwake() {}

		public virtual void OnGameSceneLoaded() {}

		public virtual void OnApplicationPause(bool isPaused) {}

		public virtual void OnApplicationQuit() {}
	}
}
