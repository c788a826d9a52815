namespace Spine.Unity {
	/// <summary>A MonoBehaviour that has a <see cref="Skeleton"/> field and a <see cref="SkeletonDataAsset"/> field.</summary>
	public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}
}
