/*
 * Abstract MonoBehaviour whose subclasses supply a string-to-string parameter dictionary.
 */
namespace Zaltarex.UI
{
    using System.Collections.Generic;
	using UnityEngine;

	public abstract class UIParamsOverride : MonoBehaviour
	{
		public abstract Dictionary<string, string> NewParameters { get; }
	}
}
