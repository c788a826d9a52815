using UnityEngine;

namespace Zaltarex.Engagement.Comics {
  /// <summary>
  /// Loads a set comic on Start or if cerntain conditions are met.
  /// </summary>
  public class ComicsLoaderOnStart : MonoBehaviour {
    /// <summary>
    /// If empty, won't do anything
    /// </summary>
    public string comicsId;
    /// <summary>
    /// Will only load the comic if it wasn't shown before
    /// </summary>
    public bool loadIfDidntShow;
		
		/// <summary>
		/// An empty id does nothing. With loadIfDidntShow off, the comic loads on every Start.
		/// </summary>
		protected void Start() {
			if (string.IsNullOrEmpty(comicsId)) {
        return;
      }
      if (!loadIfDidntShow || !ComicsManager.Instance.WasComicsShown(comicsId)) {
        ComicsManager.Instance.LoadComics(comicsId);
      }
		}
	}
}
