// Stand-in for the Spine runtime types that src/Spine lacks: animation state with tracks, skeletons, slots, bones, skins and attachments (blank placeholder art).
using System;
using System.Collections.Generic;

namespace Spine
{
	public class ExposedList<T>
	{
		public T[] Items = new T[4];
		public int Count;

		public T this[int index] { get { return Items[index]; } set { Items[index] = value; } }

		public void Add(T item)
		{
			if (Count == Items.Length) Array.Resize(ref Items, Items.Length * 2);
			Items[Count++] = item;
		}
	}

	public abstract class Attachment
	{
		public string Name { get; private set; }
		protected Attachment(string name) { Name = name; }
	}

	public class RegionAttachment : Attachment
	{
		public float Width, Height, RegionOriginalWidth, RegionOriginalHeight;
		public object RendererObject;
		public RegionAttachment(string name) : base(name) {}
		/// <summary>
		/// UpdateOffset does nothing in this stub; in spine-csharp it computes the region's corner
		/// offsets from its size, scale, rotation and position.
		/// </summary>
		public void UpdateOffset() {}
	}

	public class MeshAttachment : Attachment { public MeshAttachment(string name) : base(name) {} }
	public class BoundingBoxAttachment : Attachment { public BoundingBoxAttachment(string name) : base(name) {} }
	public class PathAttachment : Attachment { public PathAttachment(string name) : base(name) {} }
	public class PointAttachment : Attachment { public PointAttachment(string name) : base(name) {} }
	public class ClippingAttachment : Attachment { public ClippingAttachment(string name) : base(name) {} }

	public class AtlasPage
	{
		public string name;
		public object rendererObject;
	}

	public class Skin
	{
		readonly Dictionary<KeyValuePair<int, string>, Attachment> attachments = new Dictionary<KeyValuePair<int, string>, Attachment>();

		public string Name { get; private set; }
		public Skin(string name) { Name = name; }

		public void AddAttachment(int slotIndex, string name, Attachment attachment) { attachments[new KeyValuePair<int, string>(slotIndex, name)] = attachment; }

		public Attachment GetAttachment(int slotIndex, string name)
		{
			Attachment attachment;
			attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out attachment);
			return attachment;
		}
	}

	public class EventData
	{
		public string Name { get; private set; }
		public EventData(string name) { Name = name; }
	}

	public class Event
	{
		public EventData Data { get; private set; }
		public float Time { get; private set; }
		public Event(float time, EventData data) { Time = time; Data = data; }
	}

	public class Animation
	{
		public string Name { get; private set; }
		public float Duration { get; set; }
		public Animation(string name, float duration) { Name = name; Duration = duration; }
	}

	public class SlotData
	{
		public int Index { get; private set; }
		public string Name { get; private set; }
		public SlotData(int index, string name) { Index = index; Name = name; }
	}

	public class BoneData
	{
		public string Name { get; private set; }
		public BoneData(string name) { Name = name; }
	}

	/// <summary>The data of placeholder art: every animation, slot, bone and skin asked for by name exists; each animation lasts AnimationDuration.</summary>
	public class SkeletonData
	{
		readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
		readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
		internal readonly ExposedList<SlotData> slots = new ExposedList<SlotData>();
		internal readonly ExposedList<BoneData> bones = new ExposedList<BoneData>();

		public string Name { get; set; }
		public float AnimationDuration { get; set; } = 0.5f;
		public ExposedList<SlotData> Slots { get { return slots; } }

		/// <summary>
		/// Here an unknown name creates a new animation, where spine-csharp returns null, so a
		/// misspelt name raises no error.
		/// </summary>
		public Animation FindAnimation(string animationName)
		{
			if (animationName == null) throw new ArgumentNullException("animationName", "animationName cannot be null.");
			if (animationName.Length == 0) return null;
			Animation animation;
			if (!animations.TryGetValue(animationName, out animation)) animations[animationName] = animation = new Animation(animationName, AnimationDuration);
			return animation;
		}

		/// <summary>
		/// Here an unknown name creates a new skin, where spine-csharp returns null.
		/// </summary>
		public Skin FindSkin(string skinName)
		{
			if (skinName == null) throw new ArgumentNullException("skinName", "skinName cannot be null.");
			if (skinName.Length == 0) return null;
			Skin skin;
			if (!skins.TryGetValue(skinName, out skin)) skins[skinName] = skin = new Skin(skinName);
			return skin;
		}

		/// <summary>
		/// Here an unknown name adds a new slot at the end, where spine-csharp returns -1.
		/// </summary>
		public int FindSlotIndex(string slotName)
		{
			if (slotName == null) throw new ArgumentNullException("slotName", "slotName cannot be null.");
			if (slotName.Length == 0) return -1;
			for (var i = 0; i < slots.Count; i++) if (slots.Items[i].Name == slotName) return i;
			slots.Add(new SlotData(slots.Count, slotName));
			return slots.Count - 1;
		}

		/// <summary>
		/// Here an unknown name creates a new bone, where spine-csharp returns null.
		/// </summary>
		public BoneData FindBone(string boneName)
		{
			if (boneName == null) throw new ArgumentNullException("boneName", "boneName cannot be null.");
			for (var i = 0; i < bones.Count; i++) if (bones.Items[i].Name == boneName) return bones.Items[i];
			var bone = new BoneData(boneName);
			bones.Add(bone);
			return bone;
		}
	}

	public class Bone
	{
		internal bool flipX;
		public BoneData Data { get; private set; }
		public float X { get; set; }
		public float Y { get; set; }
		public Bone(BoneData data) { Data = data; }
	}

	public class Slot
	{
		internal Attachment attachment;
		internal float[] attachmentVertices = new float[0];
		internal int attachmentVerticesCount;

		public SlotData Data { get; private set; }
		public float R = 1, G = 1, B = 1, A = 1;
		public Attachment Attachment { get { return attachment; } set { attachment = value; } }
		public Slot(SlotData data) { Data = data; }

		/// <summary>
		/// The slot goes back to white with no attachment. In spine-csharp, the colour and setup
		/// attachment come from the slot's data.
		/// </summary>
		public void SetToSetupPose()
		{
			R = G = B = A = 1;
			attachment = null;
		}
	}

	public class Skeleton
	{
		internal readonly ExposedList<Slot> slots = new ExposedList<Slot>();
		internal readonly ExposedList<Bone> bones = new ExposedList<Bone>();

		public SkeletonData Data { get; private set; }
		public Skin Skin { get; private set; }
		public ExposedList<Slot> Slots { get { Sync(); return slots; } }
		public float R = 1, G = 1, B = 1, A = 1;
		public float X, Y;
		public bool FlipX, FlipY;

		public Skeleton(SkeletonData data) { Data = data; Sync(); }

		/// <summary>Slots asked for after the skeleton was made join it.</summary>
		void Sync()
		{
			while (slots.Count < Data.slots.Count) slots.Add(new Slot(Data.slots.Items[slots.Count]));
		}

		public int FindSlotIndex(string slotName)
		{
			var index = Data.FindSlotIndex(slotName);
			Sync();
			return index;
		}

		public Slot FindSlot(string slotName)
		{
			var index = FindSlotIndex(slotName);
			return index < 0 ? null : slots.Items[index];
		}

		public Bone FindBone(string boneName)
		{
			var data = Data.FindBone(boneName);
			for (var i = 0; i < bones.Count; i++) if (bones.Items[i].Data == data) return bones.Items[i];
			var bone = new Bone(data);
			bones.Add(bone);
			return bone;
		}

		public void SetSkin(string skinName)
		{
			var skin = Data.FindSkin(skinName);
			if (skin == null) throw new ArgumentException("Skin not found: " + skinName, "skinName");
			SetSkin(skin);
		}

		public void SetSkin(Skin newSkin) { Skin = newSkin; }

		/// <summary>
		/// This stub has no fallback to the data's default skin, which spine-csharp tries when the
		/// skin is null or lacks the attachment.
		/// </summary>
		public Attachment GetAttachment(int slotIndex, string attachmentName)
		{
			return Skin == null ? null : Skin.GetAttachment(slotIndex, attachmentName);
		}

		/// <summary>
		/// Bones keep their values here, while spine-csharp also resets bones and constraints.
		/// </summary>
		public void SetToSetupPose() { SetSlotsToSetupPose(); }

		public void SetSlotsToSetupPose()
		{
			Sync();
			for (var i = 0; i < slots.Count; i++) slots.Items[i].SetToSetupPose();
		}

		/// <summary>
		/// This is empty in the stub, so bones get no world transform; spine-csharp computes it
		/// here.
		/// </summary>
		public void UpdateWorldTransform() {}
	}

	public class AnimationStateData
	{
		public SkeletonData SkeletonData { get; private set; }
		public float DefaultMix { get; set; }
		public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }
	}

	public class TrackEntry
	{
		internal bool started;
		internal int completedLoops;

		public Animation Animation { get; internal set; }
		public int TrackIndex { get; internal set; }
		public bool Loop { get; set; }
		public float TrackTime { get; set; }
		public float TimeScale { get; set; } = 1f;
		public bool IsComplete { get { return TrackTime >= Animation.Duration; } }

		public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
	}

	/// <summary>Plays one animation per track: Start when set, Complete each time the track passes the animation's end, End when replaced or cleared.</summary>
	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

		public event TrackEntryDelegate Start, Interrupt, End, Complete;
		public event TrackEntryEventDelegate Event;

		readonly ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();

		public AnimationStateData Data { get; private set; }
		public float TimeScale { get; set; } = 1f;
		public ExposedList<TrackEntry> Tracks { get { return tracks; } }

		public AnimationState(AnimationStateData data) { Data = data; }

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks.Items[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var animation = Data.SkeletonData.FindAnimation(animationName);
			if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
			return SetAnimation(trackIndex, animation, loop);
		}

		/// <summary>
		/// The track switches to the new entry at once and DefaultMix is never used; spine-csharp
		/// cross-fades over the mix duration.
		/// </summary>
		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			if (animation == null) throw new ArgumentNullException("animation", "animation cannot be null.");
			while (tracks.Count <= trackIndex) tracks.Add(null);
			var previous = tracks.Items[trackIndex];
			var entry = new TrackEntry { Animation = animation, TrackIndex = trackIndex, Loop = loop };
			tracks.Items[trackIndex] = entry;
			if (previous != null)
			{
				if (Interrupt != null) Interrupt(previous);
				if (End != null) End(previous);
			}
			entry.started = true;
			if (Start != null) Start(entry);
			return entry;
		}

		public void ClearTracks()
		{
			for (var i = 0; i < tracks.Count; i++) ClearTrack(i);
		}

		public void ClearTrack(int trackIndex)
		{
			var entry = GetCurrent(trackIndex);
			if (entry == null) return;
			tracks.Items[trackIndex] = null;
			if (End != null) End(entry);
		}

		/// <summary>Advances every track; a track fires Complete each time it passes the end of its animation (once, when not looping).</summary>
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (var i = 0; i < tracks.Count; i++)
			{
				var entry = tracks.Items[i];
				if (entry == null) continue;
				entry.TrackTime += delta * entry.TimeScale;
				var duration = entry.Animation.Duration;
				var loops = duration <= 0f ? 1 : (int)(entry.TrackTime / duration);
				if (!entry.Loop) loops = Math.Min(loops, 1);
				while (entry.completedLoops < loops && tracks.Items[i] == entry)
				{
					entry.completedLoops++;
					if (Complete != null) Complete(entry);
				}
			}
		}

		/// <summary>
		/// This stub poses nothing and always returns true; in spine-csharp, Apply applies each
		/// track's animation to the skeleton and returns whether anything was applied.
		/// </summary>
		public bool Apply(Skeleton skeleton) { return true; }
	}
}
