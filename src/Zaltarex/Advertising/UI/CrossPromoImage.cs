/*
 * Image loaded from a URL chosen by cross-promo type; url is set before base.Awake runs, so the
 * base sees it.
 */
using System;
using Random = UnityEngine.Random;
using Zaltarex.Reporting;
using Zaltarex.UI;
using Zaltarex.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace Zaltarex.Advertising.UI
{
	public class CrossPromoImage : UrlImage
	{
		public CrossPromoConfig.Type type;

		protected override void Awake()
		{
			url = CrossPromoConfig.CROSS_PROMO_IMAGE_URLS[type];
			base.Awake();
		}
	}
}
