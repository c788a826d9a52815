/*
 * Tracks which gun is equipped and keeps GameState.EquippedGun in step with it. On game awake it
 * restores the saved gun by scanning every catalogue category for a GunModel with a matching Id.
 * When nothing is saved, it unlocks and records the initial gun instead. SetEquippedGun records a
 * new choice, dispatches GunEquippedMessage and saves the game state.
 */
using System;
using UnityEngine;
using Zaltarex;
using Zaltarex.Messages;

namespace Product
{
	[CreateAssetMenu(menuName = "Hopeless/Setup/Equipped Gun Model")]
	public class EquippedGunModel : ZaltarexScriptableObject
	{
		[SerializeField]
		private GunModel initialEquippedGun;
		[SerializeField]
		private ItemsCatalogueModel catalogueModel;
		private GunModel equippedGun;

		/// <summary>
		/// Falls back to the serialized initial gun until a gun has been restored or set.
		/// </summary>
		public GunModel Model 
		{
			get
			{
				if (equippedGun != null){
					return equippedGun;
				}
				return initialEquippedGun;
			}
		}

		public override void OnGameAwake()
		{
			base.OnGameAwake();
			EquipGunFromState();
		}

		private void EquipGunFromState()
		{
			if (String.IsNullOrEmpty(GameState.Instance.EquippedGun)){
				initialEquippedGun.Unlock();
				SaveEquippedGun(initialEquippedGun);
				return;
			}
			
			// If the saved Id matches no gun in the catalogue, equippedGun stays null and Model
			// keeps returning the initial gun.
			foreach (IItemsCategoryModel categoryModel in catalogueModel.ItemsCategories){
				for (int i = 0; i < categoryModel.GetItemsCount(); i++){
					IItemModel item = categoryModel.GetItemAt(i);
					if (item is GunModel && item.Id == GameState.Instance.EquippedGun){
						SaveEquippedGun((GunModel)item);
						return;
					}
				}
			}
			
		}
		
		private void SaveEquippedGun(GunModel gunModel)
		{
			equippedGun = gunModel;
			GameState.Instance.EquippedGun = gunModel.Id;
		}

		public void SetEquippedGun(GunModel gunModel)
		{
			SaveEquippedGun(gunModel);
			GlobalMessagesHub.Instance.Dispatch(GunEquippedMessage.instance);
			GameStateManager.Save();
		}
	}
}
