/*
 * Two Spine animation timelines. FFDTimeline blends per-vertex keyframes into a slot's attachment
 * vertices, and FlipXTimeline sets a bone's flipX from stepped boolean keys. Both receive the
 * skeleton, the previous and current times and an alpha, and both find their keyframe with
 * Animation.binarySearch over a frames array of key times.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine {
	public class FFDTimeline : CurveTimeline {
		internal int slotIndex;
		internal float[] frames;
		private float[][] frameVertices;
		internal Attachment attachment;

		public FFDTimeline (int frameCount)
			: base(frameCount) {
			frames = new float[frameCount];
			frameVertices = new float[frameCount][];
		}

		public int SlotIndex { get { return slotIndex; } set { slotIndex = value; } }
		public float[] Frames { get { return frames; } set { frames = value; } }
		public float[][] Vertices { get { return frameVertices; } set { frameVertices = value; } }

		public Attachment Attachment { get { return attachment; } set { attachment = value; } }

		public void setFrame (int frameIndex, float time, float[] vertices) {
			frames[frameIndex] = time;
			frameVertices[frameIndex] = vertices;
		}

		override public void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha) {
			Slot slot = skeleton.slots[slotIndex];
			// Keys apply only while the slot shows the attachment this timeline was built for.
			if (slot.attachment != attachment) return;

			var frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			var frameVertices = this.frameVertices;
			// Every keyframe is assumed to hold as many values as the first one.
			int vertexCount = frameVertices[0].Length;

			float[] verticesArray = slot.attachmentVertices;
			if (verticesArray.Length != vertexCount) alpha = 1; // Don't mix from uninitialized slot vertices.
			// The buffer only grows; a longer one is reused, and attachmentVerticesCount marks how
			// much of it is in use.
			if (verticesArray.Length < vertexCount) {
				verticesArray = new float[vertexCount];
				slot.attachmentVertices = verticesArray;
			}
			slot.attachmentVerticesCount = vertexCount;

			if (time >= frames[frames.Length - 1]) { // Time is after last frame.
				float[] lastVertices = frameVertices[frames.Length - 1];
				if (alpha < 1) {
					for (int i = 0; i < vertexCount; i++) {
						float vertex = verticesArray[i];
						verticesArray[i] = vertex + (lastVertices[i] - vertex) * alpha;
					}
				} else {
					Array.Copy(lastVertices, 0, verticesArray, 0, vertexCount);
				}
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frame = Animation.binarySearch(frames, time);
			float frameTime = frames[frame];
			// binarySearch gives the first key after time, so frame-1 is the key before it; e.g.
			// with keys at 0, 1 and 2 and time 1.25, frame is 2 and percent is 1 - (-0.75)/(-1) =
			// 0.25, then eased by the curve of frame-1.
			float percent = 1 - (time - frameTime) / (frames[frame - 1] - frameTime);
			percent = GetCurvePercent(frame - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			float[] prevVertices = frameVertices[frame - 1];
			float[] nextVertices = frameVertices[frame];

			if (alpha < 1) {
				for (int i = 0; i < vertexCount; i++) {
					float prev = prevVertices[i];
					float vertex = verticesArray[i];
					// The current slot value moves toward the interpolated value by alpha, e.g.
					// current 0, target 10 and alpha 0.5 give 5.
					verticesArray[i] = vertex + (prev + (nextVertices[i] - prev) * percent - vertex) * alpha;
				}
			} else {
				for (int i = 0; i < vertexCount; i++) {
					float prev = prevVertices[i];
					verticesArray[i] = prev + (nextVertices[i] - prev) * percent;
				}
			}
		}
	}

	public class FlipXTimeline : Timeline {
		internal int boneIndex;
		internal float[] frames; // time, flip, ...

		public FlipXTimeline (int frameCount) {
			frames = new float[frameCount << 1];
		}

		public int BoneIndex { get { return boneIndex; } set { boneIndex = value; } }
		public float[] Frames { get { return frames; } set { frames = value; } }
		public int FrameCount { get { return frames.Length >> 1; } }

		/** Sets the time and value of the specified keyframe. */
		public void SetFrame (int frameIndex, float time, bool flip) {
			frameIndex *= 2;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = flip ? 1 : 0;
		}

		public void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha) {
			var frames = this.frames;
			if (time < frames[0]) {
				// When a looped animation has wrapped before the first key, the call is repeated
				// with time past the end so keys between lastTime and the end still take effect.
				if (lastTime > time) Apply(skeleton, lastTime, int.MaxValue, null, 0);
				return;
			}

			if (lastTime > time) // Fire events after last time for looped animations.
				lastTime = -1;

			// The search steps by 2 over the time/flip pairs; subtracting 2 gives the time slot of
			// the last key at or before time, or of the final key once time has passed it.
			int frameIndex = (time >= frames[frames.Length - 2] ? frames.Length : Animation.binarySearch(frames, time, 2)) - 2;
			// A key older than lastTime was applied earlier, so the flip is set only when a key is
			// crossed.
			if (frames[frameIndex] < lastTime) return;

			SetFlip(skeleton.bones[boneIndex], frames[frameIndex + 1] != 0);
		}

		virtual protected void SetFlip (Bone bone, bool flip) {
			bone.flipX = flip;
		}
	}
}
