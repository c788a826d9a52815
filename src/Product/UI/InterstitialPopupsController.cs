/*
 * Once the game awakes, this listens for root UI hidden messages. When the hidden UI's name equals
 * the configured menu name, it decides from saved game state whether to show the having-fun popup,
 * and it stamps the game count and saves whenever the popup is shown.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;

namespace Product.UI
{
	[CreateAssetMenu(menuName = "Hopeless/Setup/Interstitial Popups Controller", fileName = "InterstitialPopupsController")]
	public class InterstitialPopupsController : ZaltarexScriptableObject, IMessageHandler
	{
		[EnumBasedString(typeof(Menu))]
		[SerializeField]
		private string ShowHavingFunAfterMenu;
		[Header("Having Fun Popup")]
		[SerializeField]
		private int unlockedItemsToFirstHavingFun = 5;
		[SerializeField]
		private int showHavingFunGamesInterval = 20;

		public override void OnGameAwake()
		{
			base.OnGameAwake();
			GlobalMessagesHub.Instance.Subscribe<RootUIHiddenMessage>(this);
		}

		public void OnMessage<T>(T message) where T : class
		{
			var type = message.GetType();
			if (type == typeof(RootUIHiddenMessage))
			{
				var rootUIHiddenMessage = message as RootUIHiddenMessage;
				var uiName = rootUIHiddenMessage.UIName;
				ShowInterstitialOnUIHidden(uiName);
			}
		}

		private void ShowInterstitialOnUIHidden(string uiName)
		{
			if (uiName == ShowHavingFunAfterMenu)
			{
				ShowRateUsPopup();
			}
		}

		private void ShowRateUsPopup()
		{
			if (GameState.Instance.RatedGame ||
			    GameState.Instance.SentFeedback)
			{
				return;
			}

			// No popup appears until enough items are unlocked and at least one game has been
			// played.
			if (GameState.Instance.UnlockedItems.Count < unlockedItemsToFirstHavingFun || GameState.Games == 0)
			{
				return;
			}

			// A zero stamp means the popup has never been shown, so the first eligible check shows
			// it; otherwise, with an interval of 20 and a stamp of 15, game 35 is the first to
			// show it again.
			if ((GameState.Games - GameState.Instance.LastGameHavingFunShown) >= showHavingFunGamesInterval ||
			    GameState.Instance.LastGameHavingFunShown == 0)
			{
				GameState.Instance.LastGameHavingFunShown = (uint) GameState.Games;
				GameStateManager.Save();
				UIManager.instance.ShowPopup(Menu.HavingFunPopup.ToString());
			}
		}
	}
}
