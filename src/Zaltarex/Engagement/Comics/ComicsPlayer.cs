/*
 * Plays one ComicsConfig at a time by turning its frames, animations and click points into a
 * time-sorted keyframe array and walking it against real time. ShowComics builds the keys, resets
 * playback state and starts the clock. Update computes the animation time, including any
 * fast-forward requested through jumpToTime, and PlayAnimationUpToAnimationTime fires every due
 * key, borrowing ComicsFrames from framesPool, running animations and returning hidden frames.
 * After the last key the player stops, sets the comics back to Loaded, triggers the animator's
 * hide and raises OnPlaybackOver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex.Collections;
using Zaltarex.Engagement.Comics.UI;
using Zaltarex.UI;
using Zaltarex.Utils;
using Debug = UnityEngine.Debug;

namespace Zaltarex.Engagement.Comics {
  /// <summary>
  /// This is here to:
  /// 1. Create a time-ordered data structure GameObject pool for ComicsFrames that will only receive non-static data.
  /// 2. Animate the frames themselves.
  /// </summary>
  [RequireComponent(typeof(Animator), typeof(Disabler))]
  public class ComicsPlayer : MonoBehaviour {
    public static event Action<string> OnPlaybackStarted;
    public static event Action<string> OnPlaybackOver;

    /// <summary>
    /// Declaration order is the tie-break in BuildKeyframes' sort: at the same millisecond frame
    /// keys fire in this order, then ShowClickHint, then ClickTimeTarget.
    /// </summary>
    public enum KeyframeType {
      ShowFrame,
      AnimationStart,
      AnimationEnd,
      HideFrame,
      ShowClickHint,
      ClickTimeTarget
    }
    
    [Serializable]
    public class Keyframe {
      public float time;
      public KeyframeType keyframeType;
      public ComicsFrameConfig config;
      public ComicsAnimationConfig animation;
    }
    
    /// <summary>
    /// Zero or below means idle: Update and JumpToNextClick do nothing, and firing the last key
    /// sets it back to -1.
    /// </summary>
    [SerializeField] private float startTime = -1f;
    [SerializeField] private Keyframe[] keys;
    [ReadOnly, SerializeField] private int nextKeyIndex = 0;
    /// <summary>
    /// We track fast-forwarding so we can show the proper point in the animation to the user.
    /// </summary>
    [SerializeField] private float fastForwardLength = 0;
    [ReadOnly, SerializeField] private float animationTime;
    /// <summary>
    /// This is the time the comics needs to jump to. If this is ahead of animationTime, the comics will fast-forward
    /// to it. {@see Update}.
    /// </summary>
    public float jumpToTime = 0;
    [ReadOnly, SerializeField] private string comicsId;
    [ReadOnly]
    public float animationDuration;
    /// <summary>
    /// Hook this up to a large invisible UI button to process clicks within the comics player.
    /// </summary>
    [SerializeField] private Button nextClickButton;
    [SerializeField] private GameObject clickHint;
    public GameObjectPool framesPool;
    
    private int hideTriggerId = Animator.StringToHash("hide");
    /// <summary>
    /// Maps each frame config to the ComicsFrame borrowed for it, so every keyframe of one frame
    /// acts on the same pooled object until HideFrame returns it.
    /// </summary>
    private Dictionary<ComicsFrameConfig, ComicsFrame> frames = new Dictionary<ComicsFrameConfig, ComicsFrame>();
    private Dictionary<ComicsAnimationConfig, Keyframe> activeAnimations = new Dictionary<ComicsAnimationConfig, Keyframe>();
    private Animator animatorController;
    private ComicsDrawable[] comicsDrawables;
    private ComicsConfig currentComics;

		protected void Awake() {
      comicsDrawables = GetComponentsInChildren<ComicsDrawable>(true);
      animatorController = GetComponent<Animator>();
      nextClickButton.onClick.AddListener(JumpToNextClick);
      SetComicsId(comicsId);
    }

		protected void OnEnable() {
			clickHint.SetActive(false);
      SetComicsId(comicsId);
      UIManager.instance.DisableInput(true);
    }

		/// <summary>
		/// A comics interrupted by deactivation goes from Playing back to Loaded, so IsComicsLoaded
		/// and Play accept it again; all borrowed frames go back to the pool.
		/// </summary>
		protected void OnDisable() {
			if (currentComics != null) {
        if (currentComics.state == ComicsState.Playing) {
          currentComics.state = ComicsState.Loaded;
        }
        currentComics = null;
      }
      frames.Clear();
      framesPool.ReturnAll();
      activeAnimations.Clear();
      UIManager.instance.EnableInput(true);
		}

		public void SetComicsId(string id) {
			comicsId = id;
      if (comicsDrawables != null) {
        foreach (var drawable in comicsDrawables) {
          drawable.comicsId = comicsId;
        }
      }
    }

    /// <summary>
    /// Keys are rebuilt and leftovers of an earlier showing returned to the pool before the comics
    /// is marked Playing.
    /// </summary>
    public void ShowComics(ComicsConfig comics) {
      currentComics = comics;
      SetComicsId(currentComics.id);
      BuildKeyframes();
      nextKeyIndex = 0;
      jumpToTime = 0;
      startTime = Time.realtimeSinceStartup;
      fastForwardLength = 0;
      frames.Clear();
      framesPool.ReturnAll();
      activeAnimations.Clear();
      clickHint.SetActive(false);
      currentComics.state = ComicsState.Playing;
      if (OnPlaybackStarted != null) {
        OnPlaybackStarted(currentComics.id);
      }
    }

    /// <summary>
    /// Example: started at real time 10, now 12, no fast-forward, gives 2; with jumpToTime 5,
    /// fastForwardLength grows by 3 and the time becomes 5, and at 12.1 it reads 5.1, so playback
    /// continues from the jump.
    /// </summary>
    protected void Update() {
      if (startTime <= 0) {
        return;
      }
      animationTime = Time.realtimeSinceStartup - startTime + fastForwardLength;
      if (jumpToTime > animationTime) {
        fastForwardLength += jumpToTime - animationTime;
        animationTime = jumpToTime;
      }
      PlayAnimationUpToAnimationTime(animationTime);
    }

    /// <summary>
    /// Keys are consumed in order up to and including time, so a jump fires every skipped key in
    /// one call; nextKeyIndex keeps the position for the next call.
    /// </summary>
    public void PlayAnimationUpToAnimationTime(float time) {
      animationTime = time;
      while (nextKeyIndex < keys.Length) {
        var key = keys[nextKeyIndex];
        if (key.time > time) {
          break;
        }
        if (key.keyframeType == KeyframeType.ShowClickHint) {
          ZaltarexMenu.DrawUI(clickHint, true, false);
        } else if (key.keyframeType == KeyframeType.ClickTimeTarget) {
          clickHint.SetActive(false);
        } else if (key.config != null) { // non-click keyframes
          // A ShowFrame key only reaches this borrow, having no case in the switch; later keys of
          // the same frame reuse the stored object.
          var frame = frames.ContainsKey(key.config)
            ? frames[key.config]
            : framesPool.Borrow<ComicsFrame>(key.config);
          frames[key.config] = frame;
          switch (key.keyframeType) {
            case KeyframeType.AnimationStart:
              key.animation.Start(key.time);
              activeAnimations[key.animation] = key;
              break;
            case KeyframeType.AnimationEnd:
              if (activeAnimations.ContainsKey(key.animation)) {
                activeAnimations.Remove(key.animation);
              }
              // Applied one last time at the current time as it leaves the active set, since the
              // loop below no longer reaches it.
              key.animation.Apply(time, frame);
              break;
            case KeyframeType.HideFrame:
              // The frame is deactivated and forgotten; a later key for the same config would
              // borrow a new one.
              frame.ReturnSelf();
              frames.Remove(key.config);
              break;
          }
        }
        nextKeyIndex++;
      }
      // active non-keyframe animations
      foreach (var pair in activeAnimations) {
        var key = pair.Value;
        if (!frames.ContainsKey(key.config)) {
          continue;
        }
        var frame = frames[key.config];
        key.animation.Apply(time, frame);
      }
      // ended
      if (nextKeyIndex == keys.Length) {
        startTime = -1;
        if (currentComics != null && currentComics.state == ComicsState.Playing) {
          currentComics.state = ComicsState.Loaded;
        }
        animatorController.SetTrigger(hideTriggerId);
        if (OnPlaybackOver != null) {
          OnPlaybackOver(comicsId);
        }
      }
    }

    /// <summary>
    /// Targets the first ClickTimeTarget at or after nextKeyIndex; with none left jumpToTime is 0,
    /// which Update ignores because the animation time is never below 0.
    /// </summary>
    public void JumpToNextClick() {
			if (startTime <= 0) {
        return;
      }
      jumpToTime = 0;
      for (int i = nextKeyIndex; i < keys.Length; ++i) {
        if (keys[i].keyframeType == KeyframeType.ClickTimeTarget) {
          jumpToTime = keys[i].time;
          break;
        }
      }
		}

		/// <summary>
		/// Each frame gives a ShowFrame key at showTime plus start and end keys per show animation;
		/// when hideTime is above 0 it also gets hide animation keys and a HideFrame key delayed by
		/// the longest hide animation, e.g. hideTime 4 with animations of 0.5 and 1.2 seconds hides
		/// at 5.2.
		/// </summary>
		private void BuildKeyframes() {
      List<Keyframe> keyframes = new List<Keyframe>();
      foreach (var click in currentComics.clicks) {
        keyframes.Add(new Keyframe {time = click, keyframeType = KeyframeType.ClickTimeTarget});
      }
      foreach (var clickHint in currentComics.clickHints) {
        keyframes.Add(new Keyframe {time = clickHint, keyframeType = KeyframeType.ShowClickHint});
      }
      foreach (var config in currentComics.frames) {
        keyframes.Add(new Keyframe() {
          time = config.showTime,
          keyframeType = KeyframeType.ShowFrame,
          config = config
        });
        if (config.showAnimations != null) {
          foreach (var animation in config.showAnimations) {
            keyframes.Add(new Keyframe() {
              time = config.showTime,
              keyframeType = KeyframeType.AnimationStart,
              config = config,
              animation = animation
            });
            keyframes.Add(new Keyframe() {
              time = config.showTime + animation.duration,
              keyframeType = KeyframeType.AnimationEnd,
              config = config,
              animation = animation
            });
          }
        }
        if (config.hideTime > 0) {
          float maxHideAnimationDuration = 0;
          if (config.hideAnimations != null) {
            foreach (var animation in config.hideAnimations) {
              keyframes.Add(new Keyframe() {
                time = config.hideTime,
                keyframeType = KeyframeType.AnimationStart,
                config = config,
                animation = animation
              });
              keyframes.Add(new Keyframe() {
                time = config.hideTime + animation.duration,
                keyframeType = KeyframeType.AnimationEnd,
                config = config,
                animation = animation
              });
              maxHideAnimationDuration = Mathf.Max(maxHideAnimationDuration, animation.duration);
            }
          }
          keyframes.Add(new Keyframe() {
            time = config.hideTime + maxHideAnimationDuration,
            keyframeType = KeyframeType.HideFrame,
            config = config
          });
        }    
      }
      keys = keyframes.ToArray();
      // Keys are ordered by time rounded to the millisecond; the keyframe type breaks ties, so at
      // the same millisecond ShowFrame comes before AnimationStart, which comes before
      // AnimationEnd and HideFrame.
      Array.Sort(keys, (x, y) => {
        // Example: times 0.9996 and 1.0004 both round to 1000, so they compare by keyframe type.
        int byTime = Mathf.RoundToInt(x.time * 1000).CompareTo(Mathf.RoundToInt(y.time * 1000));
        return byTime != 0 ? byTime : x.keyframeType.CompareTo(y.keyframeType);
      });
      animationDuration = keys[keys.Length - 1].time;
    }
  }
}
