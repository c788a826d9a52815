/*
 * Names three rounding choices (ceiling, nearest and floor) that callers can select between.
 */
namespace Zaltarex.Utils
{
	public enum RoundingMethod
	{
		Ceil,
		Round,
		Floor
	}
}
