/*
 * Two music choices: Normal (0), which is the default, and Menu (1).
 */
namespace Zaltarex.Audio {
	public enum Music {
		Normal,
		Menu
	}
}
