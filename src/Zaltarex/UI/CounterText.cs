using UnityEngine;

namespace Zaltarex.UI {

	/// <summary>A number that counts up or down to its target (e.g. the coins owned) instead of jumping to it.</summary>
	public abstract class CounterText : MonoBehaviour {

		[Tooltip("Seconds a change takes to count through")]
		[SerializeField] private float countDuration = 0.5f;

		private float shown;
		private float speed;

		protected virtual void OnEnable () {
			shown = GetTarget();
			Show();
		}

		protected void Update () {
			int target = GetTarget();
			if (Mathf.RoundToInt(shown) == target)
				return;
			if (speed == 0 || Mathf.Sign(target - shown) != Mathf.Sign(speed))
				speed = (target - shown) / countDuration;
			shown = Mathf.MoveTowards(shown, target, Mathf.Abs(speed) * Time.unscaledDeltaTime);
			if (Mathf.RoundToInt(shown) == target)
				speed = 0;
			Show();
		}

		private void Show () {
			TextComponent.Set(gameObject, Mathf.RoundToInt(shown).ToString());
		}

		protected abstract int GetTarget ();
	}
}
