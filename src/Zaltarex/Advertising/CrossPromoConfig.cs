/*
 * Static cross-promotion settings: image and target links keyed by slot type.
 */
using System.Collections.Generic;

namespace Zaltarex.Advertising
{
    public static class CrossPromoConfig
    {
		public enum Type
		{
			Button,
			Popup,
			Exit
		}

        /// <summary>
        /// Starts empty; readonly fixes only the reference, so entries can be added at runtime, and
        /// an indexer lookup made before that throws.
        /// </summary>
        public static readonly Dictionary<Type, string> CROSS_PROMO_IMAGE_URLS = new Dictionary<Type, string>();

        public static readonly Dictionary<Type, string> CROSS_PROMO_TARGET_URLS = new Dictionary<Type, string>()
        {
            { Type.Button, "https://defs.game-studio.example/games/hopeless/cp/buttontarget.html" },
            { Type.Popup, "https://defs.game-studio.example/games/hopeless/cp/popuptarget.html" },
            { Type.Exit, "https://defs.game-studio.example/games/hopeless/cp/exittarget.html" },
        };
    }
}
