/*
 * Base for one playable effect; Play is its only entry point.
 */
namespace Product.Effects
{
    public abstract class Effect : Zaltarex.ZaltarexBehaviour
    {
        public abstract void Play();
    }
}
