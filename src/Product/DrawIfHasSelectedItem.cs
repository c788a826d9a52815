/*
 * Draw condition that is true while the shared SelectedItemModel, fetched from the service locator
 * in Awake, has a model set.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.UI;

namespace Product
{
	public class DrawIfHasSelectedItem : ShouldDrawBase
	{
		private SelectedItemModel selectedItem;
		
		protected void Awake()
		{
			selectedItem = ServiceLocator.Get<SelectedItemModel>();
		}
		
		public override bool ShouldDraw(object message = null)
		{
			return selectedItem.Model != null; 
		}
	}
}
