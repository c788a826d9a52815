namespace Spine.Unity {
	/// <summary>Interface for a MonoBehaviour that has a <see cref="SkeletonDataAsset"/>.</summary>
	public interface IHasSkeletonDataAsset {
		SkeletonDataAsset SkeletonDataAsset { get; }
	}
}
