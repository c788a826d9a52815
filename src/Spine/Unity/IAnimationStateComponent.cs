namespace Spine.Unity {
	/// <summary>
	/// Interface for a MonoBehaviour that has an <see cref="AnimationState"/> and
	/// is also a <see cref="IHasSkeletonComponent"/>.
	/// </summary>
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
