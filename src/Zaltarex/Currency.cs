/*
 * Currency kinds; Coins is the only member and has value 0.
 */
namespace Zaltarex {
	public enum Currency {
		Coins
	}
}
