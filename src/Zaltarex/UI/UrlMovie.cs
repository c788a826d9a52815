/*
 * Drawable on a RawImage object that stores a url and a showOnlyWhenLoaded flag.
 */
namespace Zaltarex.UI
{
    using Zaltarex.Utils;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Video;


    [RequireComponent(typeof(RawImage))]
    public class UrlMovie : DrawableBase
    {
        public string url;

        public bool showOnlyWhenLoaded = true;
    }
}
