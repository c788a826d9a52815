namespace Zaltarex.Utils {

	/// <summary>A bool handed to event handlers so that any of them can set it, e.g. to mark an input as handled.</summary>
	public class MutableBool {
		public bool value;

		public MutableBool (bool value = false) {
			this.value = value;
		}

		public static implicit operator bool (MutableBool mutableBool) {
			return mutableBool.value;
		}
	}
}
