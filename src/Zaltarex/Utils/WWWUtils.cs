using System;
using System.Collections;
using UnityEngine;
using Zaltarex.Reporting;

namespace Zaltarex.Utils
{
    /// <summary>
    /// Downloads run as coroutines and hand the result to a callback.
    /// </summary>
    public static class WWWUtils
    {
        /// <summary>
        /// Downloads the text at url and hands it to onLoaded. A failed download is reported, and
        /// onLoaded gets null only when callOnFailure is true.
        /// </summary>
        public static IEnumerator LoadTextEnumerator(string url, Action<string> onLoaded, bool callOnFailure)
        {
            using (var www = new WWW(url))
            {
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    BI.Error("WWWLoad", url + ": " + www.error);
                    if (callOnFailure)
                        onLoaded(null);
                    yield break;
                }
                onLoaded(www.text);
            }
        }

        /// <summary>
        /// Downloads the image at url and hands it to onLoaded with the url. The image is loaded into
        /// target when one is given, else into a new texture. A failed download is reported, and
        /// onLoaded gets a null texture only when callOnFailure is true.
        /// </summary>
        public static IEnumerator LoadImageEnumerator(string url, Action<string, Texture> onLoaded, bool callOnFailure, Texture2D target)
        {
            using (var www = new WWW(url))
            {
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    BI.Error("WWWLoad", url + ": " + www.error);
                    if (callOnFailure)
                        onLoaded(url, null);
                    yield break;
                }
                if (target == null)
                {
                    onLoaded(url, www.texture);
                    yield break;
                }
                www.LoadImageIntoTexture(target);
                onLoaded(url, target);
            }
        }
    }
}
