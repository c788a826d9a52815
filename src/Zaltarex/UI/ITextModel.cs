/*
 * Model returning a string by index; the index defaults to 0.
 */
namespace Zaltarex.UI {
	public interface ITextModel : IModel {

		string GetText (int index = 0);

	}
}
