/*
 * Shared run state. Per-run fields live on this asset, while the bests are kept in GameState as
 * unsigned values and cast on each read and write.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.Reporting;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.Gameplay {
	[CreateAssetMenu(menuName = "Hopeless/Setup/Gameplay/Game Run Model", fileName = "GameRunModel")]
	public class GameRunModel : ScriptableObject, ITextModel {
		
		[ReadOnly] public float StartTime;
		[ReadOnly] public float LastGameDuration;

		[ReadOnly] public int EntitiesHandled;
		[ReadOnly] public bool HighScoreUpdated;
		[ReadOnly] public bool IsGameRunning;
		
		public int MaxStage {
			get { return (int) GameState.Instance.MaxStage; }
			set { GameState.Instance.MaxStage = (uint) value; }
		}
		
		public int MaxEntitiesHandled {
			get { return (int) GameState.Instance.MaxEntitiesHandled; }
			set { GameState.Instance.MaxEntitiesHandled = (uint) value; }
		}

		/// <summary>
		/// Index 0 is the best stage, 1 this run's handled count and 2 the best handled count; any
		/// other index gives an empty string.
		/// </summary>
		public string GetText(int index = 0) {
			switch (index) {
				case 0:
					return MaxStage.ToString();
				case 1:
					return EntitiesHandled.ToString();
				case 2:
					return MaxEntitiesHandled.ToString();
				default:
					return string.Empty;
			}
		}
	}
}
