/*
 * Opens a cross-promotion link when its Button is clicked; Awake looks the URL up by type, and
 * Start adds the click listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.Advertising.UI
{
	[RequireComponent(typeof(Button))]
	public class CrossPromoButton : MonoBehaviour
	{
		private string url;
		public CrossPromoConfig.Type type;

		protected void Awake()
		{
			url = CrossPromoConfig.CROSS_PROMO_TARGET_URLS[type];
		}

		protected void Start()
		{
			Button btn = GetComponent<Button>();
			btn.onClick.AddListener(OpenUrl);
		}

		private void OpenUrl()
		{
			Application.OpenURL(url);
		}
	}
}
