/*
 * Per-instance entity state: type asset, friendliness, coin flag and HP. Initialize refills HP to
 * the type's MaxHp on every Activate.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.Utils;

namespace Product.Gameplay.Entities {
	public class EntityModel : MonoBehaviour {

		[SerializeField] private EntityTypeModel model;

		[SerializeField] private bool isFriendly;

		[ReadOnly]
		public bool HasCoin;
		
		public int HP;

		public EntityTypeModel TypeModel {
			get { return model; }
		}

		public bool IsFriendly {
			get { return isFriendly; }
		}
		
		public void Initialize() {
			HP = model.MaxHp;
		}
	}
}
