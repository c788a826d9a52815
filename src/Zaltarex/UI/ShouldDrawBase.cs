using UnityEngine;

namespace Zaltarex.UI {

	/// <summary>A component that tells the <see cref="UIController"/> on its object whether to draw it.</summary>
	public abstract class ShouldDrawBase : MonoBehaviour, IShouldDraw {

		public abstract bool ShouldDraw (object message = null);
	}
}
