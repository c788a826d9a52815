/*
 * Turns a Unity sprite into a Spine region attachment sized to the sprite's rect, which
 * SkeletonAttachmentsUtility adds to its prepared skin.
 */
using Spine;
using UnityEngine;

namespace Product.Skeletal.SkeletalExtensions
{
	public static class SkeletalExtensions
	{
		/// <summary>A region attachment that shows the sprite at its own size.</summary>
		public static RegionAttachment ToRegionAttachment(this Sprite sprite, string attachmentName)
		{
			var attachment = new RegionAttachment(attachmentName);
			attachment.RendererObject = sprite;
			attachment.Width = attachment.RegionOriginalWidth = sprite.rect.width;
			attachment.Height = attachment.RegionOriginalHeight = sprite.rect.height;
			// Runs after the sizes are set, since the offsets it computes come from them.
			attachment.UpdateOffset();
			return attachment;
		}
	}
}
