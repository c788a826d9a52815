/*
 * Drives the animated counter toward the player's persistent blob balance.
 */
using Zaltarex;
using Zaltarex.UI;

namespace Product.UI
{
	public class BlobsCounter : CounterText
	{
		protected override int GetTarget()
		{
			return (int) GameState.instance.Blobs;
		}
	}
}
