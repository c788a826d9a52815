/*
 * Keeps a cheats button hidden until the first configured cheat unlocks it; the second cheat shows
 * it again only after that unlock.
 */
using UnityEngine;

namespace Product
{
    public class GameCheats : Zaltarex.UI.Cheats
    {
        [SerializeField]
        private GameObject cheatsButton;

        private bool cheatsButtonUnlocked = false;

        protected void Awake()
        {
            cheatsButton.SetActive(false);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Hidden again on each enable, so a cheat is needed to show it again; the unlock flag
            // survives on this instance.
            cheatsButton.SetActive(false);
        }

        protected override void OnCheatActivated(string cheatName)
        {
            if (cheatName == cheats[0].name)
            {
                cheatsButtonUnlocked = true;
                cheatsButton.SetActive(true);
            }
            else if (cheatName == cheats[1].name && cheatsButtonUnlocked)
            {
                cheatsButton.SetActive(true);
            }
        }
    }
}
