/*
 * Base for list entries that forwards begin-drag and drag pointer events to subscribers and shows
 * a `selected` marker object. SelectIfPossible selects only when the item is active in the
 * hierarchy and IsOwned. Selecting turns on the marker, runs the subclass hook, then raises
 * OnSelectedEvent. Configure stores the index and syncs the marker with IsSelected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zaltarex.UI
{
	public abstract class ListItem : ZaltarexUIBehaviour, IBeginDragHandler, IDragHandler
	{
		public event System.Action<ListItem> OnSelectedEvent;
		public event System.Action<PointerEventData> OnBeginDragEvent;
		public event System.Action<PointerEventData> OnDragEvent;

		public int index;
		public GameObject selected;

		public void OnBeginDrag(PointerEventData e)
		{
			if (OnBeginDragEvent != null)
			{
				OnBeginDragEvent(e);
			}
		}

		public void OnDrag(PointerEventData e)
		{
			if (OnDragEvent != null)
			{
				OnDragEvent(e);
			}
		}

		public abstract bool IsSelected { get; }

		protected abstract bool IsOwned { get; }

		public virtual void Configure(int index)
		{
			this.index = index;
			if (selected != null)
			{
				selected.SetActive(IsSelected);
			}
		}

		public bool SelectIfPossible()
		{
			bool canSelect = gameObject.activeInHierarchy && IsOwned;
			if (canSelect)
			{
				ItemSelected();
			}
			return canSelect;
		}

		public void Deselect()
		{
			// Unlike Configure, this does not null-check `selected`, so the marker must be
			// assigned.
			selected.SetActive(false);
		}

		/// <summary>
		/// Order matters: the marker and subclass state update first, so list listeners that
		/// deselect other items see this item as selected.
		/// </summary>
		protected void ItemSelected()
		{
			selected.SetActive(true);
			OnSelected();
			if (OnSelectedEvent != null)
			{
				OnSelectedEvent(this);
			}
		}

		protected abstract void OnSelected();
	}
}
