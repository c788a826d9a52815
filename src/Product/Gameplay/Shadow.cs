using Zaltarex.Collections;
using UnityEngine;
using Zaltarex.Gameplay;
using Zaltarex.Network;
using Zaltarex.UI;
using Zaltarex.Gameplay.UI;
using Zaltarex.GameState;

namespace Product.Gameplay {
	//
	// A chanceable shadow represents a precursor to a new incoming enemy
	//
	[RequireComponent(typeof(Incoming))]
	public class Shadow : MonoBehaviour, IPoolable {
		//
		// Fields
		//
		bool destroyed;
		Incoming incomingComponent;
		public bool isMonster;
		public Blob seeingBlob; // The blob that is currently seeing this shadow, if any. You can think of this as a convenience to prevent Physics2D.LineCast every frame for every shadow

		//
		// Static Fields
		//
		static int blobOnlyHitMask;
		/// <summary>
		/// Shared by all shadows and only read within Activate.
		/// </summary>
		static RaycastHit2D revealHit;

		//
		// Public Methods
		//

		protected void Awake() {
			// Every instance writes the same value to this static mask.
			blobOnlyHitMask = (1 << LayerMask.NameToLayer("Blobs"));
			incomingComponent = GetComponent<Incoming>();
		}

		//
		// When a Blob sees this shadow, they reveal us
		//
		protected void OnTriggerEnter2D(Collider2D collider) {
			if(destroyed) { return; }

			GameObject go = collider.gameObject;
			// Only colliders tagged Blob reveal the shadow.
			if(go.tag == "Blob") {
				Blob blob = go.GetComponent<Blob>();

				if(isMonster) {
					blob.OnSeeMonster();

					// The blob that spotted the shadow from behind is notified as well, unless it
					// is already destroyed.
					if(seeingBlob && !seeingBlob.destroyed) {
						seeingBlob.OnSeeMonster();
					}
				}
				else {
					blob.OnSeeBlob();

					if(seeingBlob && !seeingBlob.destroyed) {
						seeingBlob.OnSeeBlob();
					}
				}
				Reveal();
			}
		}

		public void ReturnSelf() {
			transform.position = Game.OFFSCREEN_POSITION;
			gameObject.SetActive(false);

			GameImpl.instance.shadows.RemoveIfContains(this);

			// Cleared so a reused shadow does not report to a stale blob.
			seeingBlob = null;
		}

		//
		// Reveal this shadow and spawn a monster
		//
		public void Reveal() {

			if(destroyed) { return; }

			// Set before spawning, so repeated triggers or calls spawn only once.
			destroyed = true;
			seeingBlob = null;
			incomingComponent.Disable();

			if(isMonster) {
				// The spawn must come before ReturnSelf, which moves the shadow offscreen.
				GameImpl.instance.SpawnMonster((Vector2)(transform.position));
			}
			else {
				GameImpl.instance.SpawnIncomingBlob((Vector2)(transform.position));
			}

			ReturnSelf();
		}

		//
		// Interface methods
		//
		public int Activate(params object[] activateParams) {
			int paramsIndex = incomingComponent.Activate(activateParams);

			isMonster = (bool) (activateParams[paramsIndex++]);
			destroyed = false;

			GameImpl.instance.shadows.Add(this);

			// Fire off a raycast backwards to see if a blob is behind us
			// The layermask is not layers we want to hit, so we only hit blob layers
			revealHit = Physics2D.Raycast(transform.position, -incomingComponent.direction, float.PositiveInfinity, blobOnlyHitMask);
			if(revealHit.collider) {
				GameObject go = revealHit.collider.gameObject;
				if(go.tag == "Blob") {
					seeingBlob = go.GetComponent<Blob>();
					seeingBlob.OnSeeShadow();
				}
			}

			return paramsIndex;
		}
	}
}
