/*
 * Unity property attribute that records one System.Type in propType.
 */
namespace Zaltarex
{
	using UnityEngine;

	public class BitMask : PropertyAttribute
	{
		public System.Type propType;
		public BitMask(System.Type aType)
		{
			propType = aType;
		}
	}
}
