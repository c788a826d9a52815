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
    }
}
