using System.Collections.Generic;
using Product.Gameplay.Stages;
using Zaltarex;
using Zaltarex.InAppPurchase;
using Zaltarex.InAppPurchase.UI;
using Zaltarex.Reporting;

namespace Product
{
	/// <summary>The game's own analytics events, each carrying where the player stands in the run.</summary>
	public static class GameBI
	{
		/// <summary>Adds the stage, its place in its group, the entities handled in it and the games played to the data.</summary>
		public static void ReportGameEvent(string eventName, StageModel stage, Dictionary<string, object> data = null)
		{
			if (data == null)
			{
				data = BI.GetDataObject();
			}
			data["stage"] = stage.StageNumber;
			data["stageInGroup"] = stage.StageInGroupIndex;
			data["handledInStage"] = stage.SpawningSequence != null ? stage.EntitiesHandledInStage : 0;
			data["games"] = GameState.Games;
			BI.Event(eventName, data);
		}

		/// <summary>An item bought from the catalogue, once paid: logged as every purchase with currency is.</summary>
		public static void ReportBoughtItem(string itemType, string itemName, int price, Currency currency)
		{
			PurchaseWithCurrencyButton.LogPurchaseEvents(itemName, itemType, currency, price, CurrencyManager.GetBalance(currency) + price);
		}
	}
}
