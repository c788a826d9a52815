/*
 * Each Draw asks the model chosen in the inspector for the progress at progressIndex, stores it
 * clamped to 0..1, and leaves showing it to the subclass.
 */
using UnityEngine;
using UnityEngine.UI;
using Zaltarex.Utils;

namespace Zaltarex.UI {

	/// <summary>A bar that shows the progress (0 to 1) of its model on each draw.</summary>
	public abstract class FillProgressBarBase : UIView {

		[SerializeField] protected Image progressFill;
		[SerializeField, ImplementsAllInterfaces(typeof(IProgressModel))]
		private Object progressModel;
		[SerializeField] private int progressIndex;

		protected float _currentProgress;

		protected virtual void Reset () {
			progressFill = GetComponent<Image>();
		}

		public override void Draw (object message) {
			SetProgress((progressModel as IProgressModel).GetProgress(progressIndex));
		}

		public void SetProgress (float progress) {
			// E.g. 1.3 becomes 1 and -0.2 becomes 0, so subclasses can rely on the range.
			_currentProgress = Mathf.Clamp01(progress);
			ShowCurrentProgress();
		}

		protected abstract void ShowCurrentProgress ();
	}
}
