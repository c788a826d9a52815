using UnityEngine;

namespace Zaltarex {

	/// <summary>A component of which one instance is used. Init runs once, on the first Awake or
	/// on the first read of Instance if that comes earlier. A later copy removes itself.</summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {

		private static T instance;

		private bool initialized;

		public static T Instance {
			get {
				if (instance == null) {
					var found = FindObjectOfType<T>();
					if (found != null) {
						found.Awake();
					}
				}
				return instance;
			}
		}

		protected void Awake () {
			if (instance == null) {
				instance = (T)this;
			} else if (instance != this) {
				Destroy(this);
				return;
			}
			if (!initialized) {
				initialized = true;
				Init();
			}
		}

		protected virtual void Init () {
		}
	}
}
