using UnityEngine;

namespace Zaltarex {

	/// <summary>Keeps singleton objects alive across scene loads by moving them under one root
	/// object that is never unloaded.</summary>
	public static class SingletonsContainer {

		private const string CONTAINER_NAME = "Singletons";

		private static Transform container;

		public static void MakeSingleton (Transform singleton) {
			if (container == null) {
				var containerObject = new GameObject(CONTAINER_NAME);
				Object.DontDestroyOnLoad(containerObject);
				container = containerObject.transform;
			}
			singleton.SetParent(container);
		}
	}
}
