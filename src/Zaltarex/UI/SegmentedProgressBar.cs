using UnityEngine;

namespace Zaltarex.UI {

	/// <summary>A bar made of segments; the first ones, as many as the progress, are shown filled.</summary>
	public class SegmentedProgressBar : MonoBehaviour {

		[Tooltip("The filled look of each segment, first to last")]
		public GameObject[] segments;

		public void SetProgress (int filledSegments) {
			for (int i = 0; i < segments.Length; i++) {
				segments[i].SetActive(i < filledSegments);
			}
		}
	}
}
