/*
 * Button that, when clicked, advances the linked sequence controller or jumps to a fixed index.
 */
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex.Animation
{
	public class AnimationSequenceButton : SimpleButton
	{
		public AnimationSequenceControllerBase controller;
		public bool playNext;
		public int playSequenceIndex;

		public override void OnClick()
		{
			if (playNext) {
				controller.PlayNext();
			} else {
				// Play clamps this index into the sequence range.
				controller.Play(playSequenceIndex);
			}
		}
	}
}
