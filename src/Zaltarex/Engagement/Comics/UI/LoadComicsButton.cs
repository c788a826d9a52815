/*
 * Loads a comics when clicked and, with playWhenLoaded, shows a loading indicator and plays it
 * once ComicsManager reports it loaded. The handlers stay attached only for one wait and are
 * removed by OnDoneLoading, AbortPlaying or OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.UI;

namespace Zaltarex.Engagement.Comics.UI {
  public class LoadComicsButton : OrderedClicksButton {
    [Tooltip("IUIScript parameter: comics_id")]
    public string comicsId;
    public GameObject loadingIndicator;
    public bool playWhenLoaded = true;
    
    public virtual void Init(Dictionary<string, string> parameters) {
      if (parameters == null) {
        return;
      }
      if (parameters.ContainsKey(ComicsDrawable.COMICS_ID_PARAMETER)) {
        comicsId = parameters[ComicsDrawable.COMICS_ID_PARAMETER];
      }
    }

    protected void OnDestroy() {
      ComicsManager.OnComicsLoaded -= OnDoneLoading;
      ComicsManager.OnComicsFailedToLoad -= OnDoneLoading;
      ComicsPlayer.OnPlaybackStarted -= AbortPlaying;
    }

    public override void OnClick() {
      if (!ComicsManager.Instance.IsComicsExists(comicsId)) {
        return;
      }
      if (playWhenLoaded) {
        ComicsManager.OnComicsLoaded -= OnDoneLoading;
				ComicsManager.OnComicsFailedToLoad -= OnDoneLoading;
				ComicsPlayer.OnPlaybackStarted -= AbortPlaying;
				// Handlers go on before LoadComics, which raises OnComicsLoaded at once for a
				// comics already loaded; removing them first keeps repeated clicks from stacking
				// subscriptions.
				ComicsManager.OnComicsLoaded += OnDoneLoading;
				ComicsManager.OnComicsFailedToLoad += OnDoneLoading;
				ComicsPlayer.OnPlaybackStarted += AbortPlaying;
				if (loadingIndicator != null) {
					loadingIndicator.SetActive(true);
        }
      }
      ComicsManager.Instance.LoadComics(comicsId);
    }

    /// <summary>
    /// Called for both success and failure; Play ignores a comics that is not loaded, so a failure
    /// only hides the indicator.
    /// </summary>
    private void OnDoneLoading(string id) {
      if (id != comicsId) {
        return;
      }
      // Removed before Play, so the OnPlaybackStarted it raises does not reach AbortPlaying.
      ComicsManager.OnComicsLoaded -= OnDoneLoading;
			ComicsManager.OnComicsFailedToLoad -= OnDoneLoading;
      ComicsPlayer.OnPlaybackStarted -= AbortPlaying;
      if (loadingIndicator != null) {
        loadingIndicator.SetActive(false);
      }
      if (playWhenLoaded) {
        ComicsManager.Instance.Play(comicsId);
      }
		}

    /// <summary>
    /// Any playback start, whatever its id, cancels the wait.
    /// </summary>
    private void AbortPlaying(string id) {
			ComicsManager.OnComicsLoaded -= OnDoneLoading;
			ComicsManager.OnComicsFailedToLoad -= OnDoneLoading;
			ComicsPlayer.OnPlaybackStarted -= AbortPlaying;
			if (loadingIndicator != null) {
				loadingIndicator.SetActive(false);
			}
		}
	}
}
