/*
 * Returns a double timestamp by index (default 0); unlike the other indexed models, it does not
 * extend IModel.
 */
namespace Zaltarex.UI {
	public interface ITimestampModel {

		double GetTimestamp (int index = 0);

	}
}
