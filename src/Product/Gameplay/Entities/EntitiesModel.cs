/*
 * Prefab references for gameplay entities. EntitiesController reads the coin monster prefab's
 * type, and BossMonsterModel scans the boss prefabs to decide which bosses can be used.
 */
using UnityEngine;
using Zaltarex;

namespace Product.Gameplay.Entities {
	[CreateAssetMenu(menuName = "Hopeless/Entities/EntitiesModel", fileName = "EntitiesModel")]
	public class EntitiesModel : ScriptableObject {
		
		[SerializeField] private EntityController blobPrefab;
		[SerializeField] private EntityController normalMonsterPrefab;
		[SerializeField] private EntityController normalCoinMonsterPrefab;

		[SerializeField] private EntityController[] bossesPrefabs;
		
		public EntityController BlobPrefab {
			get { return blobPrefab; }
		}
		
		public EntityController NormalMonsterPrefab {
			get { return normalMonsterPrefab; }
		}

		public EntityController NormalCoinMonsterPrefab {
			get { return normalCoinMonsterPrefab; }
		}

		public EntityController[] BossesPrefabs {
			get { return bossesPrefabs; }
		}
	}
}
