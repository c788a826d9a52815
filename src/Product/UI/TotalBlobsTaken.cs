/*
 * Displays the stored blobs-taken counter, cast to int, as a static number.
 */
using UnityEngine;

namespace Product.UI
{
	public class TotalBlobsTaken : Zaltarex.UI.StaticNumberText
	{
		public override int GetValue()
		{
			return (int)Zaltarex.GameState.instance.BlobsTaken;
		}
	}
}
