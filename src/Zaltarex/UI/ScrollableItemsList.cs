/*
 * An items list laid out over the recycling chunks of a UIScroller and moved by a
 * ScrollingDragInputCapture. Each chunk contributes one ListItem. Initialize wires chunk moves,
 * the drag range, drag forwarding and MagnifyAtCenter settings. Selecting an item sets the
 * capture's snap target. Once interaction has been idle for SNAP_DELAY while unsnapped, Update
 * selects the item at the scroller's index. OnDraw redraws the chunks and either snaps to the
 * selected item or jumps straight to it. Subclasses map a scroll value onto an axis through
 * SetPosition.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zaltarex.Reporting;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
	[RequireComponent(typeof(UIScroller))]
	public abstract class ScrollableItemsList : ItemsList
	{
		public float SNAP_DELAY = 1f;
		public bool scrollToSelectedOnDraw;
		public bool snapEnabled = true;
		public bool limitDragRange = true;
		public bool setScrollerPositionOnDraw = true;
		public float scaleOffZero;
		public float sqrScalingDistance;
		public float distanceOffsetFactor;
		public float maxDistanceOffset;
		public float snapOffset;
		public ScrollingDragInputCapture dragInputCapture;

		private UIScroller _scroller;
		private ListItem[] _items;

		protected UIScroller Scroller
        {
			get
            {
				if (!this._scroller)
                {
					this._scroller = GetComponent<UIScroller>();
                }
				return this._scroller;
            }
        }

		protected override ListItem[] Items
		{
			get
			{
				if (_items == null)
				{
					// Built once from the chunks. A null chunk leaves a null slot, which the loops
					// over Items skip.
					_items = new ListItem[Scroller.chunks.Length];
					for (int i = 0; i < _items.Length; i++)
					{
						RectTransform chunk = Scroller.chunks[i];
						if (chunk == null)
						{
							BI.Error("ItemsList", "null chunk #" + i + " at " + name);
							continue;
						}
						_items[i] = chunk.GetComponentInChildren<ListItem>(true);
					}
				}
				return _items;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			_scroller = GetComponent<UIScroller>();
		}

		protected override void Initialize()
		{
			Scroller.OnChunkMoved += OnChunkMoved;
			// GetItemsCount is virtual. This class's own override returns the scroller's current
			// count, so only an overriding subclass changes the value here.
			Scroller.itemsCount = GetItemsCount();
			if (dragInputCapture == null)
            {
				// Without an assigned capture, one is taken from the enclosing ZaltarexMenu, which
				// must exist.
				ZaltarexMenu menu = GetComponentInParent<ZaltarexMenu>();
				dragInputCapture = menu.GetComponentInChildren<ScrollingDragInputCapture>();
            }
			if (limitDragRange)
            {
				// This needs itemsCount set first. For example, 5 items with chunkSize 200 allow
				// positions from -800 up to 0.
				dragInputCapture.minRange = -(Scroller.itemsCount - 1) * this.Scroller.chunkSize;
				dragInputCapture.maxRange = 0;
			}
			// The base call subscribes to each item's selection and sets initialized, so this body
			// runs once.
			base.Initialize();
			foreach (ListItem item in this.Items)
			{
				if (item == null)
				{
					continue;
				}
				// Drags that start on an item are forwarded to the capture, so dragging an item
				// scrolls the list.
				item.OnBeginDragEvent += OnBeginDrag;
				item.OnDragEvent += OnDrag;
				if (item.gameObject == null)
				{
					continue;
				}
				MagnifyAtCenter scaler = item.gameObject.GetComponent<MagnifyAtCenter>();
				if (scaler)
				{
					scaler.scaleOffZero = scaleOffZero;
					scaler.sqrScalingDistance = sqrScalingDistance;
					scaler.distanceOffsetFactor = distanceOffsetFactor;
					scaler.maxDistanceOffset = maxDistanceOffset;
				}
			}
		}

		public override bool OnDraw()
		{
			if (!base.OnDraw())
			{
				return false;
			}
			Scroller.RedrawChunks();
			if (scrollToSelectedOnDraw)
            {
				ScrollToSelectedItem();
			}
			else if (setScrollerPositionOnDraw)
			{
				int selectedIndex = GetCurrentSelectedIndex();
				RectTransform chunk = GetChunkForItem(ref selectedIndex);
				float itemPosition = GetItemScrollPosition(selectedIndex, chunk);
				// The resulting value is the item's offset from its chunk. It is computed from the
				// clamped index that GetChunkForItem wrote back through ref.
				itemPosition -= Scroller.GetPosition(chunk.anchoredPosition);
				itemPosition += snapOffset;
				// The capture's point and this list are set to the same value, so the next
				// FixedUpdate continues from there without a jump.
				dragInputCapture.SetScrollingPoint(itemPosition);
				SetPosition(itemPosition);
			}
			Scroller.UpdateNow();
			return true;
		}

		protected abstract void SetPosition(float scrollPosition);

		protected void Update()
		{
			// With SNAP_DELAY 1 and a last interaction at fixed time 10, selection starts at 11. A
			// successful select sets snapTo, which makes isSnapped true and stops the repeat. A
			// failed select is retried every frame.
			if (snapEnabled && !dragInputCapture.isSnapped && !dragInputCapture.isDragging
				&& dragInputCapture.lastInteractionTime + SNAP_DELAY <= Time.fixedTime)
			{
				// Scroller.index is a chunk index, which the override wraps onto the chunk array.
				SelectIfPossible(Scroller.index);
			}
		}

		public void SnapToItem(int itemIndex)
		{
			RectTransform chunk = GetChunkForItem(ref itemIndex);
			float itemPosition = GetItemScrollPosition(itemIndex, chunk);
			itemPosition -= Scroller.GetPosition(chunk.anchoredPosition);
			// Setting snapTo switches the capture's FixedUpdate to springing toward this value.
			dragInputCapture.snapTo = itemPosition + this.snapOffset;
		}
		
		public Vector2 GetItemPosition(int itemIndex)
        {
			RectTransform chunk = GetChunkForItem(ref itemIndex);
			float itemPosition = GetItemScrollPosition(itemIndex, chunk);
			return Scroller.SetPosition(chunk.anchoredPosition, Scroller.GetPosition(chunk.anchoredPosition) - itemPosition);
        }

		/// <summary>
		/// This function finds the chunk of the item at its correct chunk index and returns it.
		/// It also updates the item index to the correct value.
		/// </summary>
		/// <returns>The chunk for item.</returns>
		/// <param name="itemIndex">Item index.</param>
		private RectTransform GetChunkForItem(ref int itemIndex)
		{
			// The index is clamped first, so with 5 items, 7 becomes 4. The chunk is then found
			// relative to the centred one. For example, chunk index 2 showing item 10, asked for
			// item 11 with 4 chunks, gives 2 - 10 + 11 = 3, wrapped by Mod.
			itemIndex = Mathf.Clamp(itemIndex, 0, GetItemsCount() - 1);
			int chunkIndex = Scroller.index - Scroller.itemIndex + itemIndex;
			chunkIndex = MathsUtils.Mod(chunkIndex, Scroller.chunks.Length);
			return Scroller.chunks[chunkIndex];
		}

		private float GetItemScrollPosition(int itemIndex, RectTransform chunk = null)
		{
			if (chunk == null)
            {
				chunk = GetChunkForItem(ref itemIndex);
			}
			ListItem item = chunk.GetComponentInChildren<ListItem>(true);
			int distance = item.index - itemIndex;
			// Integer division counts whole wraps of the chunk array. With 4 chunks, a distance of
			// 8 gives 2 * backToFrontDistance and a distance of 5 gives 1.
			return Scroller.backToFrontDistance * (distance / Scroller.chunks.Length);
		}

		public override int GetItemsCount()
		{
			return Scroller.itemsCount;
		}

		public override int GetCurrentSelectedIndex()
		{
			return Scroller.itemIndex;
		}

		public int GetCurrentCenteredIndex()
		{
			return Scroller.itemIndex;
		}

		public override void SelectIfPossible(int chunkIndex)
		{
			// Items holds one entry per chunk, so the wrapped chunk index addresses Items
			// directly.
			int index = MathsUtils.Mod(chunkIndex, Scroller.chunks.Length);
			base.SelectIfPossible(index);
		}

		private static void OnChunkMoved(RectTransform chunk, int index)
		{
			ListItem item = chunk.GetComponentInChildren<ListItem>(true);
			// Inactive chunks only record the new index, and their selection marker is not
			// resynced until a later Configure.
			if (chunk.gameObject.activeInHierarchy)
			{
				item.Configure(index);
			}
			else
			{
				item.index = index;
			}
		}

		protected override void OnSelected(ListItem item)
		{
			// The snap target is set before listeners and deselection run.
			SnapToItem(item.index);
			base.OnSelected(item);
		}

		private void OnBeginDrag(PointerEventData e)
		{
			dragInputCapture.OnBeginDrag(e);
		}

		private void OnDrag(PointerEventData e)
		{
			dragInputCapture.OnDrag(e);
		}

        public void MoveList(bool next)
        {
			int currentIndex = GetCurrentCenteredIndex();
			// Steps past either end are clamped inside GetChunkForItem, so "next" on the last item
			// snaps back to the last item.
			currentIndex = next ? currentIndex + 1 : currentIndex - 1;
			SnapToItem(currentIndex);
        }

		public void ScrollToSelectedItem()
        {
			SnapToItem(GetCurrentSelectedIndex());
        }
	}
}
