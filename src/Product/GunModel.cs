/*
 * Asset describing one gun: display name, icon, an attachment sprite placed over or under the
 * weapon, and an effects prefab. Its unlocked and equipped state is not stored on the asset; it is
 * read from GameState by Id, which is the asset's name. Equip delegates to the EquippedGunModel
 * obtained from the service locator.
 */
using System;
using UnityEngine;
using Product.Effects;
using Zaltarex;
using Zaltarex.Messages;

namespace Product
{
	[CreateAssetMenu(menuName = "Hopeless/Guns/Gun Model")]
	public class GunModel : ScriptableObject, IItemModel
	{
		[SerializeField]
		private string gunName;
		[SerializeField]
		private Sprite icon;
		[SerializeField]
		private GunAttachmentPosition gunAttachmentPosition;
		[SerializeField]
		private Sprite attachmentImage;
		[SerializeField]
		private GunEffectsController gunEffectsPrefab;

		public string Id
		{
			// Renaming the asset changes the Id, which separates the gun from its saved unlock and
			// equip state.
			get { return name; }
		}

		public string Name
		{
			get { return gunName; }
		}

		public Sprite Icon { get { return icon; } }

		public Sprite AttachmentImageOver
		{
			// Only one of the two attachment properties returns the sprite, depending on the
			// configured position; the other returns null.
			get { return gunAttachmentPosition == GunAttachmentPosition.WeaponOver ? attachmentImage : null; }
		}

		public Sprite AttachmentImageUnder
		{
			get
			{
				return gunAttachmentPosition == GunAttachmentPosition.WeaponUnder ? attachmentImage : null;
			}
		}
		
		public GunEffectsController EffectsPrefab
		{
			get
			{
				return gunEffectsPrefab;
			}
		}

		public bool IsUnlocked
		{
			get
			{
				return GameState.Instance.UnlockedItems.Contains(Id);
			}
		}
		
		public bool IsEquipped
		{
			get
			{
				return GameState.Instance.EquippedGun == Id;
			}
		}

		public void Unlock()
		{
			// Returning early keeps an already unlocked gun from being added twice, saved again or
			// announced again.
			if (IsUnlocked) return;
			GameState.Instance.UnlockedItems.Add(Id);
			GameStateManager.Save();
			GlobalMessagesHub.Instance.Dispatch(new ItemUnlockedMessage(this));

		}

		public void Equip()
		{
			EquippedGunModel equippedGunModel = ServiceLocator.Get<EquippedGunModel>();
			equippedGunModel.SetEquippedGun(this);
		}
	}
}
