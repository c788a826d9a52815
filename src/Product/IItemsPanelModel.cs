/*
 * Data for one items panel: its category model, an item array and an integer index.
 */
using System;

namespace Product{
	public interface IItemsPanelModel{
		IItemsCategoryModel ItemsCategoryModel{ get;}
		IItemModel[] Items { get;}
		int Index { get;}
	}
}
