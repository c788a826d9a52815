/*
 * When drawn, unloads the listed menus and extra shared Gui prefabs, acting only on those that are
 * currently inactive. A menu is unloaded together with the shared prefabs placed behind and above
 * it, and each of those passes the same inactive check, so a prefab that is still active stays
 * loaded.
 */
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    public class UIUnloader : DrawableBase
    {
        [EnumBasedString(typeof(Menu))]
        public string[] menusToUnload;
        public string[] additionalUIPrefabsToUnload;

        public override bool OnDraw()
        {
            // If the base draw fails, nothing is unloaded.
            if (!base.OnDraw())
            {
                return false;
            }

            foreach (var menuName in menusToUnload)
            {
                UnloadMenu(menuName);
            }

            foreach (var prefabName in additionalUIPrefabsToUnload)
            {
                DestroySharedPrefabIfUnused(prefabName);
            }

            return true;
        }

        public static void UnloadMenu(string menu)
        {
            ZaltarexMenu zaltarexMenu = UIManager.instance.GetMenu(menu, false);
            // An active or missing menu is skipped whole, and so are its shared prefabs.
            if (zaltarexMenu && !zaltarexMenu.gameObject.activeSelf)
            {
                foreach (var sharedPrefab in zaltarexMenu.sharedPrefabsBehind)
                {
                    DestroySharedPrefabIfUnused(sharedPrefab.name);
                }

                foreach (var sharedPrefab in zaltarexMenu.sharedPrefabsAbove)
                {
                    DestroySharedPrefabIfUnused(sharedPrefab.name);
                }

                DestroyIfUnused(zaltarexMenu.gameObject);
            }
        }

        private static void DestroySharedPrefabIfUnused(string prefabName)
        {
            GameObject prefab = UIManager.instance.GetPrefab("Gui", prefabName, false);
            DestroyIfUnused(prefab);
        }

        private static void DestroyIfUnused(GameObject obj)
        {
            // Unity's bool check treats destroyed objects as null too, so a missing or destroyed
            // prefab is skipped.
            if (obj && !obj.activeSelf)
            {
                UIManager.instance.UnloadPrefab(obj, false, false);
            }
        }
    }
}
