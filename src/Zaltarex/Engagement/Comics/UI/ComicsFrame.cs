using UnityEngine;
using UnityEngine.UI;
using Zaltarex.Collections;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex.Engagement.Comics.UI {
  /// <summary>
  /// This is meant to be used with a GameObjectPool to reduce the costs of instantiating and destroying GameObjects.
  /// </summary>
  [RequireComponent(typeof(RawImage), typeof(Canvas))]
  [ExecuteInEditMode]
  public class ComicsFrame : ZaltarexUIBehaviour, IPoolable {
    public ComicsFrameConfig config;
    [HideInInspector]
    public RawImage image;
    [HideInInspector]
    public Canvas canvas;

		protected void Awake() {
			image = GetComponent<RawImage>();
      canvas = GetComponent<Canvas>();
		}

		/// <summary>
		/// Returns how many params were used (1)
		/// </summary>
		public int Activate(params object[] activateParams) {
			int paramIndex = 0;
			image.color = Color.white;
			config = (ComicsFrameConfig) activateParams[paramIndex++];
      config.Configure(this);
			return paramIndex;
		}

		/// <summary>
		/// Going back to the pool only deactivates the object; the config reference is kept until
		/// the next Activate.
		/// </summary>
		public void ReturnSelf() {
			gameObject.SetActive(false);
		}
  }
}
