/*
 * Model giving a float progress value per index, with index 0 by default.
 */
namespace Zaltarex.UI {
	public interface IProgressModel : IModel {

		float GetProgress (int index = 0);

	} // interface IProgressModel
}
