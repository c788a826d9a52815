/*
 * Model returning a Sprite by index; the index defaults to 0.
 */
using UnityEngine;

namespace Zaltarex.UI {
	public interface ISpriteModel : IModel {

		Sprite GetSprite (int index = 0);

	}
}
