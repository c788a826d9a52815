/*
 * Boss definition asset that also keeps static registries of bosses, one overall and one keyed by
 * stage group index. On game awake a boss registers itself only if EntitiesModel has a boss prefab
 * of the same entity type. GetRandomBossModel therefore only picks bosses that have a prefab. Name
 * and color are exposed through ITextModel and IColorModel.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltarex;
using Zaltarex.Locale;
using Zaltarex.UI;
using Zaltarex.Utils;
using Product.Gameplay.Stages;

namespace Product.Gameplay.Entities {
	[CreateAssetMenu(menuName = "Hopeless/Entities/BossMonsterModel", fileName = "BossMonsterModel")]
	public class BossMonsterModel : ZaltarexScriptableObject, ITextModel, IColorModel {

		private static Dictionary<int, List<BossMonsterModel>> allBossModelsByGroupIndex = new Dictionary<int, List<BossMonsterModel>>();
		private static List<BossMonsterModel> allBossModels = new List<BossMonsterModel>();
		
		[SerializeField] private EntityTypeModel entityType;
		
		[SerializeField] private LocalizedTextModel bossName;
		
		/// <summary>
		/// The inspector limits this field to objects implementing IItemModel; the property's as
		/// cast yields null for any object that does not.
		/// </summary>
		[ImplementsAllInterfaces(typeof(IItemModel))]
		[SerializeField] private Object itemEarnedByPassingBoss;
		
		[SerializeField] private StageModel bossStageModel;
		[SerializeField] private int stageGroupIndex;

		[SerializeField] private Color bossColor;

		public EntityTypeModel EntityType {
			get { return entityType; }
		}

		public string Name {
			get { return bossName.GetText(); }
		}

		public IItemModel ItemEarnedByPassingBoss {
			get { return itemEarnedByPassingBoss as IItemModel; }
		}

		public StageModel BossStageModel {
			get { return bossStageModel; }
		}

		/// <summary>
		/// Picks among the group's registered bosses. If no boss registered under that group index,
		/// it falls back to every registered boss.
		/// </summary>
		public static BossMonsterModel GetRandomBossModel(int stageGroupIndex) {
			if (allBossModelsByGroupIndex.ContainsKey(stageGroupIndex)) {
				var bossModelsInStageGroup = allBossModelsByGroupIndex[stageGroupIndex];
				return RandomUtils.ChooseRandom(bossModelsInStageGroup);
			}
			return RandomUtils.ChooseRandom(allBossModels);
		}
		
		public override void OnGameAwake() {
			base.OnGameAwake();
			var entitiesModel = ServiceLocator.Get<EntitiesModel>();
			var bossesPrefabs = entitiesModel.BossesPrefabs;
			bool doesBossHasPrefab = false;
			// A prefab matches when its model's type asset is the same reference as this boss's
			// entityType.
			foreach (var bossController in bossesPrefabs) {
				if (bossController.Model.TypeModel == entityType) {
					doesBossHasPrefab = true;
					break;
				}
			}

			// Without a matching prefab the boss stays out of both registries and can never be
			// chosen.
			if (!doesBossHasPrefab) {
				return;
			}
			
			allBossModels.Add(this);

			var bossModelsInStageGroup = allBossModelsByGroupIndex.EnsureListForKey(stageGroupIndex);
			bossModelsInStageGroup.Add(this);
		}
		
		public string GetText(int index = 0) {
			return bossName.GetText();
		}

		public Color GetColor(int index = 0) {
			return bossColor;
		}
	}
}
