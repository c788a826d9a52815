/*
 * Plays child effects by name or index by restarting their objects at a given position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltarex.Animation
{
	public class EffectsChooser : MonoBehaviour
	{
		private Animator[] effects;
		private Dictionary<string, int> nameToIndex;

		#region Lifecycle

		protected void Awake() {
			effects = GetComponentsInChildren<Animator>(true);
			nameToIndex = new Dictionary<string, int>();
			for (int i = 0; i < effects.Length; i++) {
				// Inactive children are included; when names repeat, the last one's index wins.
				nameToIndex[effects[i].name] = i;
			}
		}

		#endregion
		
		public void PlayEffect(string name, Vector3 position = default(Vector3)) {
			if (!nameToIndex.ContainsKey(name)) {
				// no such effect
				return;
			}
			// Unknown names are ignored.
			PlayEffect(nameToIndex[name], position);
		}

		public void PlayEffect(int index, Vector3 position = default(Vector3)) {
			// Always live reloading the effect, because maybe I placed a delay before
			GameObject go = effects[index].gameObject;  
			// Deactivating and reactivating restarts the effect even if it is playing; the
			// position defaults to the world origin.
			go.SetActive(false);
			go.transform.position = position;
			go.SetActive(true);
		}
	}
}
