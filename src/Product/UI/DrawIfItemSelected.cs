/*
 * Draw condition that checks whether the configured item is the current selection, compared by Id,
 * and matches the result against drawIfSelected; with drawIfSelected false it draws while that
 * item is not selected.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.UI
{
	public class DrawIfItemSelected : ShouldDrawBase
	{
		[SerializeField]
		[ImplementsAllInterfaces(typeof(IItemModel))]
		private UnityEngine.Object itemModel;
		
		[SerializeField]
		private bool drawIfSelected = true;

		private SelectedItemModel selectedItem;

		protected void Awake()
		{
			selectedItem = ServiceLocator.Get<SelectedItemModel>();
		}

		public override bool ShouldDraw(object message = null)
		{
			// Checking Model first avoids reading Id from an empty selection.
			bool selected = selectedItem.Model != null && selectedItem.Id == (itemModel as IItemModel).Id;  
			return selected == drawIfSelected;
		}
	}
}
