/*
 * Holds whichever items panel is current and forwards the IItemsPanelModel members to it. It
 * dispatches CurrentPanelChangedMessage through the global hub only when the assigned panel
 * differs by reference.
 */
using System;
using Zaltarex.Messages;
using UnityEngine;

namespace Product
{
	[CreateAssetMenu(menuName = "Hopeless/Setup/Current Items Panel Model")]
	public class CurrentItemsPanelModel : ScriptableObject, IItemsPanelModel
	{
		private IItemsPanelModel currentItemsPanel;

		public IItemsPanelModel CurrentPanel
		{
			get { return currentItemsPanel; }
			set
			{
				if (value != currentItemsPanel){
					currentItemsPanel = value;
					GlobalMessagesHub.Instance.Dispatch(CurrentPanelChangedMessage.instance);
				}
			}
		}
		
		/// <summary>
		/// These forwarding members throw while no panel has been assigned, because the backing
		/// field starts null.
		/// </summary>
		public int Index { get{ return currentItemsPanel.Index;} }
		public IItemsCategoryModel ItemsCategoryModel { get{ return CurrentPanel.ItemsCategoryModel; } }
		public IItemModel[] Items { get{ return CurrentPanel.Items; } }
	}
}
