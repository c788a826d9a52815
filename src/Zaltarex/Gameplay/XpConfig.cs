/*
 * Static holder for the RewardType enum, whose only member is Coins.
 */
namespace Zaltarex.Gameplay {
	public static class XpConfig {
		public enum RewardType {
			Coins
		}
	}
}
