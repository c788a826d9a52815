namespace Zaltarex.UI {

	/// <summary>Marks the assets and objects that views may be given as models.</summary>
	public interface IModel {
	}
}
