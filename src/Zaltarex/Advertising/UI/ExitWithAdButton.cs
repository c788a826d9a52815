/*
 * ExitButton subtype that adds no behaviour of its own.
 */
using Zaltarex.UI;
using UnityEngine;

namespace Zaltarex.Advertising.UI
{
	public class ExitWithAdButton : ExitButton
	{}
}
