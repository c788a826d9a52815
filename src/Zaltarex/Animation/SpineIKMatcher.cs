using Spine;
using Spine.Unity;
using UnityEngine;

namespace Zaltarex.Animation
{
	/// <summary>Moves the target bone of an IK constraint (e.g. the arm aiming the gun) to a point in skeleton space.</summary>
	public class SpineIKMatcher : MonoBehaviour
	{
		[SerializeField] private SkeletonRenderer skeletonRenderer;
		[SpineBone(dataField = "skeletonRenderer")]
		[SerializeField] private string targetBoneName;

		private Bone targetBone;

		public void SetIKPosition(Vector3 position)
		{
			if (targetBone == null)
			{
				if (skeletonRenderer == null)
				{
					skeletonRenderer = GetComponentInChildren<SkeletonRenderer>();
				}
				targetBone = skeletonRenderer.Skeleton.FindBone(targetBoneName);
			}

			targetBone.X = position.x;
			targetBone.Y = position.y;
		}
	}
}
