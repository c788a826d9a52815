/*
 * Opens a fixed web page and records that the player opened it. The game state is saved only on
 * the first such click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI
{
    public class LikeUsButton : SimpleButton
    {
        public override void OnClick()
        {
            Application.OpenURL("https://www.facebook.com/examplegamepage");

            if (!GameState.Instance.OpenedFacebook)
            {
                GameState.Instance.OpenedFacebook = true;
                GameStateManager.Save();
            }
        }
    }
}
