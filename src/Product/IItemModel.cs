/*
 * Item contract: id, icon, name, and unlock and equip flags with the two calls that change them.
 */
using UnityEngine;
using Zaltarex;

namespace Product{
	public interface IItemModel{
		string Id { get; }
		Sprite Icon { get; }
		string Name { get; }
		bool IsUnlocked { get; }
		bool IsEquipped { get; }

		void Unlock ();
		void Equip ();
	}
}
