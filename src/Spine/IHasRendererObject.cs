/*
 * Exposes an untyped renderer object, which callers must cast to a concrete type before use.
 */
namespace Spine {
	public interface IHasRendererObject {
		object RendererObject { get; }
	}
}
