/*
 * Whenever the SkeletonRenderer on this object resets, builds a region attachment from the atlas
 * for each slot/region pair and puts it on that slot. Awake subscribes Apply to OnReset and
 * OnDestroy removes it, so the attachments are set again after every skeleton rebuild.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class AtlasRegionAttacher : MonoBehaviour  {

	[System.Serializable]
	public class SlotRegionPair {
		[SpineSlot]
		public string slot;

		[SpineAtlasRegion]
		public string region;
	}

	public AtlasAsset atlasAsset;
	public SlotRegionPair[] attachments;

	Atlas atlas;

	void Awake () {
		GetComponent<SkeletonRenderer>().OnReset += Apply;
	}

	void OnDestroy () {
		GetComponent<SkeletonRenderer>().OnReset -= Apply;
	}

	void Apply (SkeletonRenderer skeletonRenderer) {
		atlas = atlasAsset.GetAtlas();
		var atlasAttachmentLoader = new AtlasAttachmentLoader(new Atlas[] { atlas });

		float spineSkeletonDataScale = skeletonRenderer.skeletonDataAsset.scale;
		foreach (var entry in attachments) {
			RegionAttachment attachment = atlasAttachmentLoader.NewRegionAttachment(null, entry.region, entry.region);
			// Size is the region's original pixel size times the skeleton data scale, e.g. 64 px
			// at scale 0.01 gives 0.64 units.
			attachment.Width = attachment.RegionOriginalWidth * spineSkeletonDataScale; // sets scale and updates runtime data
			attachment.Height = attachment.RegionOriginalHeight * spineSkeletonDataScale; // sets scale and updates runtime data
			attachment.SetColor(new Color(1, 1, 1, 1));
			attachment.UpdateOffset();

			Slot slot = skeletonRenderer.skeleton.FindSlot(entry.slot);
			slot.Attachment = attachment;
		}
	} 

}
