/*
 * View that adopts the item carried by a RequestPlayUnlockedItemEffectMessage when it is drawn
 * with one. Otherwise its IItemModel members forward to the last item adopted.
 */
using UnityEngine;
using Zaltarex.UI;

namespace Product
{
	public class UnlockedItemModel : UIView, IItemModel
	{
		private IItemModel model;

		public string Id { get{ return model.Id;} }
		public Sprite Icon { get{ return model.Icon;} }
		public string Name { get{ return model.Name; } }
		public bool IsUnlocked { get{ return model.IsUnlocked; } }
		public bool IsEquipped { get{ return model.IsEquipped; } }
		public void Unlock()
		{
			model.Unlock();
		}

		public void Equip()
		{
			model.Equip();
		}

		public override void Draw(object message)
		{
			base.Draw(message);
			// Any other message, or null, keeps the previous model.
			if (message != null && message.GetType() == typeof(RequestPlayUnlockedItemEffectMessage))
			{
				RequestPlayUnlockedItemEffectMessage playUnlockedItemEffectMessage = message as RequestPlayUnlockedItemEffectMessage;
				model = playUnlockedItemEffectMessage.itemModel;
			}
		}
		
		public string GetText(int index = 0)
		{
			// Text and sprite stay empty until an item has been adopted, whereas the forwarding
			// members throw until then.
			return model == null ? string.Empty : Name ;
		}

		public Sprite GetSprite(int index = 0)
		{
			return model == null ? null : Icon;
		}
	}
}
