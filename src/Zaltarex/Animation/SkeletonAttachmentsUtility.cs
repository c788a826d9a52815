using System.Collections.Generic;
using Product.Skeletal.SkeletalExtensions;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Zaltarex.Animation
{
	/// <summary>
	/// Swaps pictures on a Spine skeleton at runtime: attachments are prepared (made from sprites)
	/// or marked for removal per slot, then used together.
	/// </summary>
	public class SkeletonAttachmentsUtility : MonoBehaviour
	{
		[SerializeField] private SkeletonRenderer skeletonRenderer;

		private Skin preparedSkin;
		private readonly Dictionary<int, string> preparedNames = new Dictionary<int, string>();
		private readonly Dictionary<int, string> removedNames = new Dictionary<int, string>();

		private Skeleton Skeleton
		{
			get
			{
				if (skeletonRenderer == null)
				{
					skeletonRenderer = GetComponentInChildren<SkeletonRenderer>();
				}
				return skeletonRenderer.Skeleton;
			}
		}

		public void PrepareAttachment(int slotIndex, string attachmentName, Sprite sprite)
		{
			if (preparedSkin == null)
			{
				preparedSkin = new Skin(name + " attachments");
			}
			preparedSkin.AddAttachment(slotIndex, attachmentName, sprite.ToRegionAttachment(attachmentName));
			preparedNames[slotIndex] = attachmentName;
			removedNames.Remove(slotIndex);
		}

		public void RemoveAttachment(int slotIndex, string attachmentName)
		{
			removedNames[slotIndex] = attachmentName;
			preparedNames.Remove(slotIndex);
		}

		/// <summary>
		/// Puts the prepared attachments on the skeleton's skin; with showNow the slots show them
		/// (and drop the removed ones) at once instead of from the next animation key.
		/// </summary>
		public void UsePreparedAttachments(bool showNow)
		{
			Skeleton skeleton = Skeleton;
			if (preparedSkin != null)
			{
				skeleton.SetSkin(preparedSkin);
			}

			if (!showNow)
			{
				return;
			}

			foreach (var prepared in preparedNames)
			{
				skeleton.Slots.Items[prepared.Key].Attachment = skeleton.GetAttachment(prepared.Key, prepared.Value);
			}

			foreach (var removed in removedNames)
			{
				Slot slot = skeleton.Slots.Items[removed.Key];
				if (slot.Attachment != null && slot.Attachment.Name == removed.Value)
				{
					slot.Attachment = null;
				}
			}
		}
	}
}
