/*
 * Keeps a scene-configured popup list in a static instance and, based on the games-played count,
 * picks the first entry whose schedule, extra condition and random chance all pass. The choice is
 * written into UIManager fields. Awake must run before GetPopup, because GetPopup reads the
 * instance.
 */
using System.Collections.Generic;
using Engine;
using GameStateNamespace;
using UnityEngine;

public abstract class InterstitialPopups : MonoBehaviour
{
    [System.Serializable]
    public class Popup
    {
        public Menu popup;
        public int gamesForFirstTime;
        public System.Func<bool> additionalConditions;
        public int gamesBetweenOccurrences = 7;
        public float chance = 1f;
    }

    static InterstitialPopups instance;
    [Tooltip("Order these by importance")]
    public Popup[] popups;

    void Awake()
    {
        instance = this;
    }

    public static void SetInterstitialPopup(Menu popup, Dictionary<string, string> parameters = null)
    {
        UIManager.instance.interstitialPopup = popup;
        UIManager.instance.interstitialPopupParameters = parameters;
    }

    public static Menu GetPopup()
    {
        foreach (InterstitialPopups.Popup p in instance.popups)
        {
            // An entry is due at gamesForFirstTime and every gamesBetweenOccurrences games after
            // that. For example, with first 3 and gap 7, games 3, 10 and 17 pass.
            if (GameState.instance.Games >= p.gamesForFirstTime && (GameState.instance.Games + p.gamesBetweenOccurrences - p.gamesForFirstTime) % p.gamesBetweenOccurrences == 0)
            {
                if (p.additionalConditions == null || p.additionalConditions())
                {
                    // A chance of exactly 1 skips the random roll.
                    if (p.chance == 1f || RandomUtils.RandBool(p.chance))
                    {
                        return p.popup; // return the first one we find that fits all conditions
                    }
                }
            }
        }
        return Menu.None;
    }
}
