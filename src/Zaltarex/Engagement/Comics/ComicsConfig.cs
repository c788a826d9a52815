using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Collections;

namespace Zaltarex.Engagement.Comics {
  /// <summary>
  /// One comics as read from JSON, e.g.
  /// {"images": ["Comics/intro/1", "https://example.com/intro/2.png"], "clicks": [2], "click_hints": [1.5],
  ///  "frames": [{"image_index": 0, "show": 0, "hide": 2, "show_animations": {"fade": {"duration": 0.5}}}]}.
  /// An image is downloaded when it is a URL and taken from the bundled Resources otherwise; the
  /// comics is loaded once every image is there, and fails to load when one is missing.
  /// </summary>
  public class ComicsConfig {
    private const string KEY_IMAGES = "images";
    private const string KEY_CLICKS = "clicks";
    private const string KEY_CLICK_HINTS = "click_hints";
    private const string KEY_FRAMES = "frames";

    public static event Action<string> OnLoaded;
    public static event Action<string> OnLoadingFailed;

    public readonly string id;
    public ComicsState state = ComicsState.NotLoaded;
    public float loadingProgress;
    public readonly Texture2D[] images;
    public readonly float[] clicks;
    public readonly float[] clickHints;
    public readonly List<ComicsFrameConfig> frames = new List<ComicsFrameConfig>();
    private readonly List<string> imagePaths;

    public ComicsConfig(string id, Dictionary<string, object> config) {
      this.id = id;
      imagePaths = config.GetStringList(KEY_IMAGES);
      images = new Texture2D[imagePaths.Count];
      clicks = config.ContainsKey(KEY_CLICKS) ? config.GetFloatArray(KEY_CLICKS) : new float[0];
      clickHints = config.ContainsKey(KEY_CLICK_HINTS) ? config.GetFloatArray(KEY_CLICK_HINTS) : new float[0];
      foreach (var frame in config.GetList(KEY_FRAMES) ?? new List<object>()) {
        frames.Add(new ComicsFrameConfig(frame as Dictionary<string, object>, this));
      }
    }

    /// <summary>
    /// Starts loading the images on the host's coroutines unless they are loading or loaded already.
    /// </summary>
    public void Load(MonoBehaviour host) {
      if (state != ComicsState.NotLoaded && state != ComicsState.FailedToLoad) {
        return;
      }
      state = ComicsState.Loading;
      loadingProgress = 0;
      host.StartCoroutine(LoadImages());
    }

    private IEnumerator LoadImages() {
      for (int i = 0; i < imagePaths.Count; i++) {
        var path = imagePaths[i];
        if (path.StartsWith("http")) {
          using (var www = new WWW(path)) {
            yield return www;
            images[i] = string.IsNullOrEmpty(www.error) ? www.texture : null;
          }
        } else {
          images[i] = Resources.Load<Texture2D>(path);
        }
        if (images[i] == null) {
          state = ComicsState.FailedToLoad;
          if (OnLoadingFailed != null) {
            OnLoadingFailed(id);
          }
          yield break;
        }
        loadingProgress = (i + 1f) / imagePaths.Count;
      }
      state = ComicsState.Loaded;
      loadingProgress = 1;
      if (OnLoaded != null) {
        OnLoaded(id);
      }
    }
  }
}
