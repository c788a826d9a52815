namespace Spine.Unity {
	/// <summary>Interface for a MonoBehaviour that has a <see cref="ISkeletonComponent"/>.</summary>
	public interface IHasSkeletonComponent {
		ISkeletonComponent SkeletonComponent { get; }
	}
}
