/*
 * Returns a color by index; the index is 0 when omitted.
 */
using UnityEngine;

namespace Zaltarex.UI {
	public interface IColorModel {

		Color GetColor (int index = 0);

	}
}
