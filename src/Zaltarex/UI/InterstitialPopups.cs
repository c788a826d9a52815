/*
 * Chooses which interstitial popup the UIManager should show next. It works from a serialized list
 * of Popup rules kept in order of importance, and it lets a chosen popup, or the menu that follows
 * it, be parked and restored later. A single static instance, set in Awake, supplies the rules and
 * the trigger count, so the static methods need Awake to have run first. Chosen popups are written
 * into UIManager.instance.interstitialPopup and its parameters. The skip and delay methods copy
 * those values into static fields and subscribe one-shot handlers to UIManager events, which put
 * the values back and unsubscribe. Popups flagged once per session are recorded in a static set
 * that lasts for the process.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
	// MonoBehaviour just used to easier serialize these settings
	public abstract class InterstitialPopups : MonoBehaviour
	{
		// There shouldn't be many (~10) so we're going to iterate over them
		// instead of holding a dictionary {currentMenu: [popups]}
		[Serializable]
		public class StringKeyValuePair
		{
			public string key;
			public string value;
		}

		[Serializable]
		public class Popup
		{
			[EnumBasedString(typeof(Menu))]
			public string popup;
			/// <summary>
			/// Trigger count at which the popup first becomes eligible; it also sets the phase of
			/// the repeat cycle in _CanShowPopup.
			/// </summary>
			public int triggersForFirstTime;
			public int triggersBetweenOccurrences = 7;
			public bool oncePerSession;
			/// <summary>
			/// Unity does not serialize delegates, so this must be assigned from code; null means
			/// no extra check.
			/// </summary>
			public Func<Popup, bool> additionalConditions;
			[Range(0, 1)]
			public float chance = 1;

			[Tooltip("If checked, will show only after a menu in the list. Otherwise will show only after a menu that is not in the list")]
			public bool showAfterMenuInList;

			[EnumBasedString(typeof(Menu))]
			public string[] menuList;

			public StringKeyValuePair[] _parameters;
			private Dictionary<string, string> _params;
			public Dictionary<string, string> Parameters
			{
				get
				{
					// Built once from _parameters, so later edits to the array are not seen; an
					// empty array leaves the result null.
					if (_params == null && _parameters.Length > 0)
					{
						_params = new Dictionary<string, string>();
						foreach (var pair in _parameters)
						{
							// With duplicate keys, the last value wins.
							_params[pair.key] = pair.value;
						}
					}
					return _params;
				}
			}
		}

		private static InterstitialPopups instance;
		private static readonly HashSet<string> dontShowAgain = new HashSet<string>();

		[EnumBasedString(typeof(Menu))]
		public static string delayedInterstitialPopup;
		public static Dictionary<string, string> delayedInterstitialPopupParameters;

		[EnumBasedString(typeof(Menu))]
		public static string delayedMenuAfterInterstitial;

		[Tooltip("Order these by importance")]
		public Popup[] popups;
		[EnumBasedString(typeof(Menu))]
		public string[] dontOverridePopups;

		protected abstract int GetTriggersCount();

		protected void Awake()
		{
			instance = this;
		}

		public static bool SetInterstitialPopup(string popup, Dictionary<string, string> parameters = null)
		{
			// Refuses to replace a popup that is already set when that popup is listed in
			// dontOverridePopups; returning false lets callers tell.
			if (instance.dontOverridePopups.Contains(UIManager.instance.interstitialPopup))
			{
				return false;
			}
			UIManager.instance.interstitialPopup = popup;
			UIManager.instance.interstitialPopupParameters = parameters;
			return true;
		}

		// When the user is interrupted for a GANAV and skip a popup, we would like to restore it later
		public static void SkipInterstitialPopup()
		{
			if (UIManager.IsNoneMenu(UIManager.instance.interstitialPopup))
			{
				return;
			}
			delayedInterstitialPopup = UIManager.instance.interstitialPopup;
			delayedInterstitialPopupParameters = UIManager.instance.interstitialPopupParameters;
			UnsetInterstitialPopup();
			// The handler stays subscribed until a move-in-over event finds no popup set.
			UIManager.OnMoveInOverEvent += RestoreSkippedInterstitial;
		}

		private static void RestoreSkippedInterstitial(string menu)
		{
			if (!UIManager.IsNoneMenu(UIManager.instance.interstitialPopup))
			{
				return;
			}
			UIManager.OnMoveInOverEvent -= RestoreSkippedInterstitial;
			SetInterstitialPopup(delayedInterstitialPopup, delayedInterstitialPopupParameters);
			delayedInterstitialPopup = null;
			delayedInterstitialPopupParameters = null;
		}

		// This is to let a popup float over an interstitial popup (instead of after it the static ads)
		public static void DelayMenuAfterInterstitial()
		{
			if (UIManager.instance.currentMenu != Menu.InterstitialPopupMenu.ToString())
			{
				return;
			}

			delayedMenuAfterInterstitial = UIManager.instance.menuAfterInterstitial;
			UIManager.instance.menuAfterInterstitial = null;
			// One-shot: RestoreDelayedMenu unsubscribes itself on the next popup-hidden event.
			UIManager.OnAfterPopupHidden += RestoreDelayedMenu;
		}

		private static void RestoreDelayedMenu(string popup)
		{
			UIManager.OnAfterPopupHidden -= RestoreDelayedMenu;
			UIManager.instance.menuAfterInterstitial = delayedMenuAfterInterstitial;
			delayedMenuAfterInterstitial = null;
		}

		public static void UnsetInterstitialPopup()
		{
			UIManager.instance.interstitialPopup = null;
			UIManager.instance.interstitialPopupParameters = null;
		}

		public static string GetCurrentlySetPopup()
		{
			return UIManager.instance.interstitialPopup;
		}

		public static bool SetStaticAdInterstitial(string placement)
		{
			return SetInterstitialPopup(Menu.StaticAdPopup.ToString(), new Dictionary<string, string>()
			{
				{ "placement", placement.ToString() }
			});
		}

		public static Popup GetPopup(string currentMenu)
		{
			foreach (var popup in instance.popups)
			{
				if (_CanShowPopup(popup, currentMenu))
				{
					if (popup.oncePerSession)
					{
						// Marked when returned rather than when shown, so every later call skips
						// it.
						dontShowAgain.Add(popup.popup);
					}
					return popup;
				}
			}

			return null;
		}

		public static bool CanShowPopup(string popupMenu, string currentMenu)
		{
			foreach (var popup in instance.popups)
			{
				if (popupMenu == popup.popup)
				{
					return _CanShowPopup(popup, currentMenu);
				}
			}
			return false;
		}

		private static bool _CanShowPopup(Popup popup, string currentMenu)
		{
			// Example of the repeat rule with triggersForFirstTime 3 and
			// triggersBetweenOccurrences 7: a count of 3 gives (3+7-3)%7=0 and a count of 10 gives
			// 14%7=0, so both show, while a count of 4 gives 8%7=1 and fails. Values of 1 or less
			// skip this check. While Ganav is set, only the static ad popup passes.
			return !dontShowAgain.Contains(popup.popup)
			       && popup.menuList.Contains(currentMenu) == popup.showAfterMenuInList
			       && instance.GetTriggersCount() >= popup.triggersForFirstTime
			       && (popup.triggersBetweenOccurrences <= 1 ||
			           (instance.GetTriggersCount() + popup.triggersBetweenOccurrences - popup.triggersForFirstTime) % popup.triggersBetweenOccurrences == 0)
			       && (popup.additionalConditions == null || popup.additionalConditions(popup))
			       && (Mathf.Approximately(popup.chance, 1) || RandomUtils.RandBool(popup.chance))
			       && (GameState.Instance.Ganav ? popup.popup == Menu.StaticAdPopup.ToString() : true);
		}
	}
}
