/*
 * MonoBehaviour base with lazy access to its RectTransform: the first rectTransform read calls
 * GetComponent, and later reads reuse the result.
 */
namespace Zaltarex.UI
{
	using Zaltarex.Utils;
	using UnityEngine;

	[RequireComponent(typeof(RectTransform))]
	public class ZaltarexUIBehaviour : MonoBehaviour
	{
		RectTransform cachedTransform;
		bool _cached = false;
		public RectTransform rectTransform
		{
			get
			{
				if (!_cached)
				{
					_cached = true;
					cachedTransform = GetComponent<RectTransform>();
				}
				return cachedTransform;
			}
		}
	}
}
