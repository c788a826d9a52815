using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Engagement.Comics.UI;

namespace Zaltarex.Engagement.Comics {
  /// <summary>
  /// One animation of a comics frame, read from JSON such as "fade": {"duration": 0.5, "from": 0, "to": 1}.
  /// The type is the JSON key: "fade" animates the image's alpha, "scale" multiplies the frame's
  /// configured scale, "move_x" and "move_y" offset the frame from its configured position, and
  /// "rotate" adds to its configured rotation. Other types do nothing.
  /// </summary>
  [System.Serializable]
  public class ComicsAnimationConfig {
    private const string KEY_DURATION = "duration";
    private const string KEY_FROM = "from";
    private const string KEY_TO = "to";

    public string type;
    public float duration;
    public float from;
    public float to;
    private float startTime;

    public static ComicsAnimationConfig CreateAnimationData(string type, Dictionary<string, object> data) {
      return new ComicsAnimationConfig {
        type = type,
        duration = data.GetFloatFromJson(KEY_DURATION, 0),
        from = data.GetFloatFromJson(KEY_FROM, 0),
        to = data.GetFloatFromJson(KEY_TO, 1)
      };
    }

    public void Start(float time) {
      startTime = time;
    }

    /// <summary>
    /// Sets the frame to where the animation is at the given comics time, holding the end value
    /// once the duration has passed.
    /// </summary>
    public void Apply(float time, ComicsFrame frame) {
      var progress = duration > 0 ? Mathf.Clamp01((time - startTime) / duration) : 1f;
      var value = Mathf.Lerp(from, to, progress);
      var config = frame.config;
      switch (type) {
        case "fade":
          frame.image.color = new Color(1f, 1f, 1f, value);
          break;
        case "scale":
          frame.rectTransform.localScale = new Vector3(config.scale.x * value, config.scale.y * value, 1f);
          break;
        case "move_x":
          frame.rectTransform.anchoredPosition = config.position + new Vector2(value, 0);
          break;
        case "move_y":
          frame.rectTransform.anchoredPosition = config.position + new Vector2(0, value);
          break;
        case "rotate":
          frame.rectTransform.localEulerAngles = new Vector3(0, 0, config.rotation + value);
          break;
      }
    }
  }
}
