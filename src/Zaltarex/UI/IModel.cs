namespace Zaltarex.UI {

	/// <summary>Marks an object the UI views read their values from (text, progress, time ...).</summary>
	public interface IModel {
	}
}
