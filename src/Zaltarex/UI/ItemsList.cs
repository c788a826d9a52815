/*
 * Abstract base for lists of ListItem. On the first successful draw, it subscribes to each
 * non-null item's selection event. When an item is selected, the list hides the marker of every
 * item that does not report IsSelected, then re-raises the selection to its own listeners.
 * Subclasses supply Items and the selected index.
 */
using UnityEngine;
using Zaltarex.Reporting;

namespace Zaltarex.UI
{
	public abstract class ItemsList : DrawableBase
	{
		protected bool initialized;

		public event System.Action<ListItem> OnSelectedEvent;

		protected abstract ListItem[] Items { get; }

		protected virtual void Initialize()
		{
			foreach (ListItem item in Items)
			{
				// A null item is reported and skipped.
				if (item == null)
				{
					BI.Error("ItemsList", "no ListItem at " + name);
					continue;
				}
				// Removing before adding keeps one handler per item if Initialize runs again.
				item.OnSelectedEvent -= OnSelected;
				item.OnSelectedEvent += OnSelected;
			}
			this.initialized = true;
		}

		public override bool OnDraw()
		{
			if (!base.OnDraw())
			{
				return false;
			}
			if (!initialized)
			{
				Initialize();
			}
			return true;
		}

		public virtual int GetItemsCount()
		{
			return this.Items.Length;
		}

		public abstract int GetCurrentSelectedIndex();

		public ListItem GetSelectedItem()
		{
			int actualIndex = GetCurrentSelectedIndex();
			ListItem[] items = this.Items;
			// An index of -1, or one past an empty or short list, yields null instead of throwing.
			if (actualIndex < 0 || actualIndex >= items.Length)
			{
				return null;
			}
			return items[actualIndex];
		}

		public virtual void SelectIfPossible(int index)
		{
			// No range check is made here, so index must be valid for Items and the entry must be
			// non-null.
			Items[index].SelectIfPossible();
		}

		protected virtual void OnSelected(ListItem item)
		{
			foreach (ListItem listItem in Items)
			{
				// Items that report IsSelected keep their marker, and null entries are skipped.
				if (listItem != null && !listItem.IsSelected)
				{
					listItem.Deselect();
				}
			}
			if (OnSelectedEvent != null)
			{
				OnSelectedEvent(item);
			}
		}
	}
}
