/*
 * Holds the placement, timing and animations of one comic frame, read once from a JSON dictionary
 * and later applied to a pooled ComicsFrame. The constructor fills every field and keeps the
 * parent ComicsConfig, whose images array the Image property indexes. ComicsPlayer builds its
 * keyframes from showTime, hideTime and the two animation arrays. ComicsFrame.Activate calls
 * Configure to copy sorting order, texture, position, scale and rotation onto the frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Collections;
using Zaltarex.Engagement.Comics.UI;
using Zaltarex.Utils;

namespace Zaltarex.Engagement.Comics {
  [System.Serializable]
  public class ComicsFrameConfig {
    private const string KEY_IMAGE_INDEX = "image_index";
    private const string KEY_SORTING_ORDER = "z";
    private const string KEY_X = "x";
    private const string KEY_Y = "y";
    private const string KEY_SCALE = "scale";
    private const string KEY_SCALE_X = "scale_x";
    private const string KEY_SCALE_Y = "scale_y";
    private const string KEY_ROTATION = "rot";
    private const string KEY_SHOW_TIME = "show";
    private const string KEY_HIDE_TIME = "hide";
    private const string KEY_SHOW_ANIMATIONS = "show_animations";
    private const string KEY_HIDE_ANIMATIONS = "hide_animations";
    [HideInInspector]
    public ComicsConfig comicsConfig;
    [HideInInspector]
    public int imageIndex;
    public int sortingOrder;
    public Vector2 position;
    public Vector2 scale;
    public float rotation;
    public float showTime; 
    public float hideTime;
    /// <summary>
    /// This is a static array that is allocated once from JSON in the constructor.
    /// As long as there aren't too many frames, that shouldn't be a problem
    /// </summary>
    public ComicsAnimationConfig[] showAnimations;
    /// <summary>
    /// This is a static array that is allocated once from JSON in the constructor.
    /// As long as there aren't too many frames, that shouldn't be a problem
    /// </summary>
    public ComicsAnimationConfig[] hideAnimations;


    public ComicsFrameConfig(Dictionary<string, object> data, ComicsConfig parent) {
      comicsConfig = parent;
      imageIndex = data.GetIntFromJson(KEY_IMAGE_INDEX, 0);
      sortingOrder = data.GetIntFromJson(KEY_SORTING_ORDER, 0);
      position = new Vector2(data.GetFloatFromJson(KEY_X, 0), data.GetFloatFromJson(KEY_Y, 0));
      // A single "scale" key wins over the per-axis keys: scale 2 gives (2, 2) even if scale_x or
      // scale_y is also present; otherwise each axis is read on its own, with 1 passed as its
      // fallback.
      if (data.ContainsKey(KEY_SCALE)) {
        scale = Vector2.one * data.GetFloatFromJson(KEY_SCALE, 0);
      } else {
        scale.x = data.GetFloatFromJson(KEY_SCALE_X, 1);
        scale.y = data.GetFloatFromJson(KEY_SCALE_Y, 1);
      }
      rotation = data.GetFloatFromJson(KEY_ROTATION, 0);
      showTime = data.GetFloatFromJson(KEY_SHOW_TIME, 0);
      // hideTime is read with -1 rather than 0; ComicsPlayer.BuildKeyframes only schedules hiding
      // when hideTime is above 0, so such a frame stays until the comics ends.
      hideTime = data.GetFloatFromJson(KEY_HIDE_TIME, -1);
      showAnimations = ReadAnimationsConfig(KEY_SHOW_ANIMATIONS, data);
      hideAnimations = ReadAnimationsConfig(KEY_HIDE_ANIMATIONS, data);
    }

    /// <summary>
    /// Null for any index outside the parent's images array, e.g. index 3 with three images, or any
    /// negative index.
    /// </summary>
    public Texture2D Image {
      get {
        return (imageIndex >= 0 && imageIndex < comicsConfig.images.Length)
          ? comicsConfig.images[imageIndex]
          : null;
      }
    }

    public void Configure(ComicsFrame frame) {
      if (Image == null) {
        // will happen if the image isn't available
        return;
      }
      frame.canvas.sortingOrder = sortingOrder;
      frame.image.texture = Image;
      // Runs after the texture is assigned so the rect takes that image's size.
      frame.image.SetNativeSize();
      frame.rectTransform.Set(position);
      frame.rectTransform.SetScaleX(scale.x);
      frame.rectTransform.SetScaleY(scale.y);
      frame.rectTransform.SetZRotation(rotation);
    }

    /// <summary>
    /// Returns null, not an empty array, when the key is absent, which is why ComicsPlayer checks
    /// both arrays for null; otherwise it builds one config per entry from the entry's name and its
    /// value as a dictionary.
    /// </summary>
    private static ComicsAnimationConfig[] ReadAnimationsConfig(string key, Dictionary<string, object> data) {
      if (!data.ContainsKey(key)) {
        return null;
      }
      Dictionary<string, object> animations = data.GetDictionary(key);
      ComicsAnimationConfig[] configs = new ComicsAnimationConfig[animations.Count];
      int i = 0;
      foreach (KeyValuePair<string, object> pair in animations) {
        configs[i] = ComicsAnimationConfig.CreateAnimationData(pair.Key, pair.Value as Dictionary<string, object>);
        ++i;
      }
      return configs;
    }
  }
}
