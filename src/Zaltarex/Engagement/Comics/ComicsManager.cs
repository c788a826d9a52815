/*
 * Keeps every known comics by id, answers state queries about them, starts their loading and hands
 * a loaded one to the scene's ComicsPlayer. Comics come from bundled JSON assets in Init and are
 * replaced whenever Init(config) or Reconfigure receives a "comics" section. Loading results from
 * ComicsConfig's static events are relayed through this class's own static OnComicsLoaded and
 * OnComicsFailedToLoad, which UI such as LoadComicsButton and ComicsDrawable listen to. Play
 * records the id in the saved game state the first time a comics is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Collections;
using Zaltarex.Config;
using Zaltarex.Utils;

namespace Zaltarex.Engagement.Comics {
  public class ComicsManager : MonoSingleton<ComicsManager>, IConfigurable {
    private const string COMICS_KEY = "comics";
    private const string ID_KEY = "id";
    private const string FRAMES_KEY = "frames";
    private const string COMICS_IMAGE_URL_PREFIX_KEY = "image_prefix";
    private const string IMAGE_DOWNLOAD_URL_KEY = "base_url";
    private const string FRAME_INDEX_KEY = "frame";
    private const string X_KEY = "x";
    private const string Y_KEY = "y";
    private const string ROTATION_KEY = "rot";

    #region Bundled comics
    [Serializable]
    public class BundledComics {
      public string id;
      public TextAsset json;
    }

    [SerializeField]
    private BundledComics[] bundledComics;
    #endregion

    /// <summary>
    /// Keyed by comics id; AddComics overwrites, so a repeated id keeps only its last config.
    /// </summary>
    private readonly Dictionary<string, ComicsConfig> comicses = new Dictionary<string, ComicsConfig>();
    private string urlPrefix;
    private string imageDownloadUrl;
    private ComicsPlayer _player;
    public static event Action<string> OnComicsLoaded;
    public static event Action<string> OnComicsFailedToLoad;

		/// <summary>
		/// Found by a scene search and cached; the search repeats on each access while no
		/// ComicsPlayer has been found.
		/// </summary>
		private ComicsPlayer Player {
      get {
        if (_player == null) {
          var players = ComponentUtils.FindAllObjectsOfType<ComicsPlayer>();
          if (players.Count > 0) {
            _player = players[0];
          }
        }
        return _player;
      }
    }

		protected override void Init() {
			ComicsConfig.OnLoaded += OnComicsLoadedRelayer;
      ComicsConfig.OnLoadingFailed += OnComicsFailedToLoadRelayer;
      // Bundled comics are added before registering for remote config, so they exist from the
      // start and remain when the remote config has no "comics" key.
      if (bundledComics != null) {
        foreach (var comics in bundledComics) {
          var dict = CollectionsExtensions.DictionaryFromJson(comics.json.text);
          Instance.AddComics(comics.id, dict);
        }
      }
      RemoteConfigManager.Register(this);
		}

		/// <summary>
		/// Without a "comics" key nothing changes; with one, every comics, bundled ones included,
		/// is dropped and rebuilt from that section, so a remote set of two ids leaves exactly
		/// those two.
		/// </summary>
		public void Init(Dictionary<string, object> config) {
			if (config == null || !config.ContainsKey(COMICS_KEY)) {
        return;
      }
      comicses.Clear();
      var comicsesJson = config.GetDictionary(COMICS_KEY);
      foreach (var pair in comicsesJson) {
        AddComics(pair.Key, pair.Value as Dictionary<string, object>);
      }
		}

		public void Reconfigure(Dictionary<string, object> config) {
			Init(config);
		}

		protected void OnDestroy() {
      ComicsConfig.OnLoaded -= OnComicsLoadedRelayer;
      ComicsConfig.OnLoadingFailed -= OnComicsFailedToLoadRelayer;
    }

    public void AddComics(string id, Dictionary<string, object> config) {
      var comics = new ComicsConfig(id, config);
      comicses[id] = comics;
    }

    public bool IsComicsExists(string id) {
      return comicses.ContainsKey(id);
    }

    public bool IsComicsLoaded(string id) {
      return IsComicsExists(id) && comicses[id].state == ComicsState.Loaded;
    }

    public bool IsComicsLoading(string id) {
      return IsComicsExists(id) && comicses[id].state == ComicsState.Loading;
    }

    public bool IsComicsFailedToLoad(string id) {
      return IsComicsExists(id) && comicses[id].state == ComicsState.FailedToLoad;
    }

    /// <summary>
    /// No existence check here: an unknown id throws KeyNotFoundException, so callers check
    /// IsComicsExists first.
    /// </summary>
    public float GetComicsLoadingProgress(string id) {
      return comicses[id].loadingProgress;
    }

    public bool WasComicsShown(string id) {
      return GameState.Instance.ShownComics.Contains(id);
    }

    /// <summary>
    /// Answers through OnComicsLoaded or OnComicsFailedToLoad: at once for an unknown id (failed)
    /// or a comics already loaded, otherwise when its images are in.
    /// </summary>
    public void LoadComics(string id) {
      if (!IsComicsExists(id)) {
        OnComicsFailedToLoadRelayer(id);
        return;
      }
      if (IsComicsLoaded(id)) {
        OnComicsLoadedRelayer(id);
        return;
      }
      comicses[id].Load(this);
    }

    /// <summary>
    /// Shows the player with a loaded comics and marks it shown; does nothing for a comics that
    /// isn't loaded.
    /// </summary>
    public void Play(string id) {
      if (!IsComicsLoaded(id)) {
        return;
      }
      Player.gameObject.SetActive(true);
      Player.ShowComics(comicses[id]);
      // The id is added and the game state saved only on the first showing; replays change
      // nothing.
      if (!WasComicsShown(id)) {
        GameState.Instance.ShownComics.Add(id);
        GameStateManager.Save();
      }
    }

    public void HideComics() {
      Player.gameObject.SetActive(false);
    }

    private static void OnComicsLoadedRelayer(string id) {
      if (OnComicsLoaded != null) {
        OnComicsLoaded(id);
      }
    }

    private static void OnComicsFailedToLoadRelayer(string id) {
			if (OnComicsFailedToLoad != null) {
        OnComicsFailedToLoad(id);
      }
		}
	}
}
