/*
 * Model returning a whole number of seconds by index, with index 0 by default.
 */
namespace Zaltarex.UI {
	public interface ITimeInSecondsModel : IModel {

		int GetTimeInSeconds (int index = 0);

	}
}
