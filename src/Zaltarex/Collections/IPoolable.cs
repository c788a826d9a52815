namespace Zaltarex.Collections {
	/// <summary>Objects implementing this interface are expected to be allocated by, alternatively returned
	/// to a pool system.</summary>
	public interface IPoolable {

		/// <summary>
		/// Called with no arguments, activateParams is an empty array, not null. It is null only
		/// when null is passed explicitly.
		/// </summary>
		int Activate (params object[] activateParams);
		void ReturnSelf ();

	}
}
