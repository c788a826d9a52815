/*
 * Base for drawables tied to one comics id, set in the inspector, by ComicsPlayer.SetComicsId or
 * through the "comics_id" IUIScript parameter. When its flags allow, it redraws through
 * CheckShouldDrawAgain as that comics, or any comics for id "-1", finishes or fails loading.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.UI;


namespace Zaltarex.Engagement.Comics.UI {
  public class ComicsDrawable : DrawableBase, IUIScript {
    public const string COMICS_ID_PARAMETER = "comics_id";

    [Tooltip("IUIScript parameter: comics_id")]
    public string comicsId;
    [Tooltip("Will redraw UI when comics images download is finished. Redraws if comicsId equals loaded comics id, or if comicsId == -1.")]
    public bool updateOnComicsLoaded;
    [Tooltip("Will redraw UI when comics fails to download. Redraws if comicsId equals comics id that failed to load, or if comicsId == -1.")]
    public bool updateOnComicsFailedToLoad;

    /// <summary>
    /// The ComicsManager events are static, so without removing the handlers here they would keep
    /// calling a destroyed component.
    /// </summary>
    protected void OnDestroy() {
      ComicsManager.OnComicsLoaded -= OnComicsLoaded;
      ComicsManager.OnComicsFailedToLoad -= OnComicsFailedToLoad;
    }

    /// <summary>
    /// Subscribing happens on each draw check; removing first keeps a single subscription however
    /// often ShouldDraw runs.
    /// </summary>
    public override bool ShouldDraw() {
      if (!base.ShouldDraw()) {
        return false;
      }
      if (updateOnComicsLoaded) {
        ComicsManager.OnComicsLoaded -= OnComicsLoaded;
        ComicsManager.OnComicsLoaded += OnComicsLoaded;
      }
      if (updateOnComicsFailedToLoad) {
        ComicsManager.OnComicsFailedToLoad -= OnComicsFailedToLoad;
        ComicsManager.OnComicsFailedToLoad += OnComicsFailedToLoad;
      }
      return true;
    }

    /// <summary>
    /// A null dictionary or one without comics_id keeps the current id.
    /// </summary>
    public virtual void Init(Dictionary<string, string> parameters) {
      if (parameters == null) {
        return;
      }
      if (parameters.ContainsKey(COMICS_ID_PARAMETER)) {
        comicsId = parameters[COMICS_ID_PARAMETER];
      }
    }

    /// <summary>
    /// Fires for an exact id match, or for any comic when comicsId is -1.
    /// </summary>
    protected virtual void OnComicsLoaded(string id) {
      if ((comicsId == id || comicsId == "-1") && updateOnComicsLoaded) {
        CheckShouldDrawAgain();
      }
    }

    protected virtual void OnComicsFailedToLoad(string id) {
      if ((id == comicsId || comicsId == "-1") && updateOnComicsFailedToLoad) {
        CheckShouldDrawAgain();
      }
    }
  }
}
