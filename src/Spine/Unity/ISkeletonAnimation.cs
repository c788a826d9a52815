namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);

	/// <summary>
	/// This interface abstracts a MonoBehaviour object that can animate a skeleton.
	/// This is currently a relatively small interface that unifies <see cref="SkeletonRenderer"/> and <see cref="SkeletonGraphic"/>
	/// when it comes to bone animations.
	/// </summary>
	public interface ISkeletonAnimation {
		/// <summary>
		/// These are raised in this order: UpdateLocal before world transforms are computed,
		/// UpdateWorld after them, and UpdateComplete last.
		/// </summary>
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		Skeleton Skeleton { get; }
	}
}
