namespace Spine.Unity {
	/// <summary>Interface for a MonoBehaviour that has a <see cref="SkeletonRenderer"/>.</summary>
	public interface IHasSkeletonRenderer {
		SkeletonRenderer SkeletonRenderer { get; }
	}
}
