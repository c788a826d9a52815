using System.Collections.Generic;
using Product.Gameplay.Stages;
using Zaltarex;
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
	}
}
