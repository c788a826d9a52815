/*
 * Single-method contract for anything that is advanced by calling Update.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
