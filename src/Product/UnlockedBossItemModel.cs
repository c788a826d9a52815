/*
 * Unlocks the item a defeated boss awards, then plays its unlock effect and equips it after the
 * game ends. BossDefeatedMessage unlocks the item if it is still locked and remembers it.
 * GameOverMessage schedules, through CoroutineUtils.DelaySeconds with 0.4 on GameController, the
 * effect request and the equip, then forgets the item.
 */
using Product.Gameplay.Entities;
using UnityEngine;
using Zaltarex;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Product
{
	[CreateAssetMenu(menuName = "Hopeless/Setup/Unlocked Boss Item Model")]
	public class UnlockedBossItemModel : ZaltarexScriptableObject, IMessageHandler
	{
		private IItemModel lastUnlockedBossItem;
		
		public override void OnGameAwake()
		{
			base.OnGameAwake();
			GlobalMessagesHub.Instance.Subscribe<BossDefeatedMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<GameOverMessage>(this);
		}
		
		public void OnMessage<T>(T message) where T : class
		{
			if (message.GetType() == typeof(BossDefeatedMessage))
			{
				BossDefeatedMessage bossMessage = message as BossDefeatedMessage;
				OnBossDefeated(bossMessage.bossModel);
			} else if (message.GetType() == typeof(GameOverMessage))
			{
				OnGameOver();
			}
		}

		private void OnBossDefeated(BossMonsterModel bossModel)
		{
			IItemModel itemEarned = bossModel.ItemEarnedByPassingBoss;
			// An item that is already unlocked is not remembered, so defeating that boss again
			// triggers no effect.
			if (itemEarned.IsUnlocked) return;
			itemEarned.Unlock();
			// Only the latest unlock is kept; an earlier one in the same run gets no effect and no
			// equip.
			lastUnlockedBossItem = itemEarned;

		}

		private void OnGameOver()
		{
			CoroutineUtils.DelaySeconds(GameController.Instance, () =>
			{
				if (lastUnlockedBossItem != null)
				{
					GlobalMessagesHub.Instance.Dispatch(new RequestPlayUnlockedItemEffectMessage(lastUnlockedBossItem));
					lastUnlockedBossItem.Equip();
				}

				lastUnlockedBossItem = null;

			}, 0.4f);
		}
	}
}
