/*
 * Creates one pooled PageIndicatorBase per ScrollViewAnchor in its children, passing each anchor's
 * name. This happens in OneTimeInitialization and, when refreshIndicatorsOnDraw is set, on every
 * Draw.
 */
using UnityEngine;
using Zaltarex.Collections;

namespace Zaltarex.UI
{
	public class PageIndicatorsView : UIView
	{
		[Tooltip("If false, will only refresh on OneTimeInitialization")]
		[SerializeField]
		private bool refreshIndicatorsOnDraw;
		[SerializeField]
		private GameObjectPool indicatorsPool;

		protected override void Awake()
		{
			base.Awake();
		}

		public override void OneTimeInitialization()
		{
			base.OneTimeInitialization();
			RefreshIndicators();
		}

		public override void Draw(object message)
		{
			base.Draw(message);
			if (refreshIndicatorsOnDraw)
			{
				RefreshIndicators();
			}
		}

		private void RefreshIndicators()
		{
			// Returning all indicators first keeps the count equal to the anchors. Three anchors
			// give three indicators on each refresh, not three more.
			this.indicatorsPool.ReturnAll();
			ScrollViewAnchor[] anchors = GetComponentsInChildren<ScrollViewAnchor>();
			foreach (ScrollViewAnchor anchor in anchors)
			{
				indicatorsPool.Borrow<PageIndicatorBase>(anchor.anchor);
			}
		}
	}
}
