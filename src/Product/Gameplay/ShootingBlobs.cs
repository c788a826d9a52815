using System.Collections;
using System;
using Zaltarex.Collections;
using UnityEngine;
using Zaltarex.Gameplay;
using Zaltarex.Network;
using Zaltarex.UI;
using Zaltarex.Gameplay.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Product.Gameplay {

	// 
	// Represents the ordered collection of blobs which start out following the runner,
	// and each one that acquires a target will shoot upon pointer down
	//
	public class ShootingBlobs : MonoBehaviour {
		//
		// Instance
		//
		public static ShootingBlobs instance;

		/// <summary>
		/// Insertion order is kept, so the first blob is the leader.
		/// </summary>
		private OrderedSet<Blob> blobs = new OrderedSet<Blob>();

		//
		// Constants
		//
		const float MIN_SHOT_DISTANCE_FROM_BLOB = 0.25f;

		//
		// Public Events
		//
		public event Action BlobsCountIncrease;
		public event Action BlobsCountDecrease;

		public int Count { get { return blobs.Count; } }

		public void Add(Blob blob) {
			blobs.Add(blob);
			if(BlobsCountIncrease != null) { BlobsCountIncrease(); }
		}

		// 
		// Removes the blob without notifying of the blob order change. This means
		// the blobs ahead of this one are now shifted up, but their non-existent slots won't slide down
		//
		public void Remove(Blob blob) {
			blobs.Remove(blob);
			if(BlobsCountDecrease != null) { BlobsCountDecrease(); }
		}

		//
		// Pops the blob at the specified index and returns it. Any blobs before this index
		// will be notified to find their next appropriate position to slide down into.
		//
		public Blob PopAt(int index) {
			Blob blob = blobs.PopAt(index);
			if(BlobsCountDecrease != null) { BlobsCountDecrease(); }
			return blob;
		}
			
		//
		// Removes the blob without notifying of the blob order change. This means
		// the blobs ahead of this one are now shifted up, but their non-existent slots won't slide down
		//
		public void RemoveIfContains(Blob blob) {
			// The count event is raised only when a blob was actually removed.
			if(blobs.RemoveIfContains(blob) && BlobsCountDecrease != null) { BlobsCountDecrease(); }
		}
			
		public bool Contains(Blob blob) {
			return blobs.Contains(blob);
		}

		public void Clear() {
			blobs.Clear();
			// This is raised even when the set was already empty.
			if(BlobsCountDecrease != null) { BlobsCountDecrease(); }
		}

		public IEnumerable<Blob> Reverse() {
			return blobs.Reverse();
		}

		public IEnumerator<Blob> GetEnumerator() {
			return blobs.GetEnumerator();
		}

		//
		// Public Methods
		//
		protected void Awake() {
			// The last instance to wake becomes the shared instance.
			instance = this;
		}

		protected void Start() {
			GameInputCapture.OnTouchDown += OnTouchDown;
		}

		protected void OnDestroy() {
			GameInputCapture.OnTouchDown -= OnTouchDown;
		}

		//
		// Blobs are ordered, and when the player clicks the screen, they start with the leader.
		// If a blob doesn't have a target, it's skipped. When a blob is shot, the other blobs
		// are shifted forward.
		//
		// The rules:
		//
		// - Closest match wins, with a minimum distance (to avoid start from dead center)
		//
		private void OnTouchDown(PointerEventData e) {
			if(blobs.Count == 0) { return; }

			// The tap point in world space. The cast drops z.
			Vector2 touchPosition = (Vector2) Camera.main.ScreenToWorldPoint(e.position);
			Blob closestBlob;
			float closestSqrDist;

			// Ties keep the earlier blob, because the comparison below is strict.
			closestSqrDist = float.MaxValue;
			closestBlob = null;

			foreach(Blob blob in blobs) {
				// Blobs already mid-shot cannot take a new tap.
				if(blob.isShooting) { continue; }
				
				float sqrDist = (touchPosition - (Vector2) blob.transform.position).sqrMagnitude;

				if(sqrDist < closestSqrDist) {

					// This compares a squared distance with 0.25, so the limit is 0.5 world units.
					// Any idle blob that close to the tap cancels the whole shot, because a nearer
					// one would have cancelled first.
					if(sqrDist < MIN_SHOT_DISTANCE_FROM_BLOB) {
						closestBlob = null;
						break;
					}
				
					closestBlob = blob;
					closestSqrDist = sqrDist;
				}
			}

			if(closestBlob == null) {
				return;
			}

			// Shoot receives the offset from the blob to the tap, not the tap point itself.
			touchPosition -= (Vector2) closestBlob.transform.position;

			closestBlob.Shoot(touchPosition);
		}
	}
}
