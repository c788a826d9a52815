/*
 * Recycles a small ring of chunk elements to show a long list while a target scrolls. When the end
 * chunk falls outside a window centred on the target, it jumps a full loop to the other end, is
 * given a new item index, and listeners are notified. Derived classes choose the axis through
 * GetPosition and SetPosition. Awake resolves the target and derives sizes, Start draws every
 * chunk once, and Update performs at most maxUpdatesPerFrame moves per frame. The fields index and
 * itemIndex, together with the two side counts, are shared state that every move updates together.
 */
using System;
using Zaltarex.Utils;
using UnityEngine;

namespace Zaltarex.UI
{
    public abstract class UIScroller : MonoBehaviour
    {
        [Tooltip("Scrolling will be performed in attempt to keep the target in the center of the world")]
        public RectTransform target;
        [Tooltip("If no target reference can be assigned when defining the object (for example, if the object is in a prefab and the target is outside of it), enter the tag of the target here.\nIf left empty, will use the main canvas as a target.")]
        public string targetTag;
        [Tooltip("It is recommended to use at least 3 chunks")]
        public RectTransform[] chunks;
        [Tooltip("The index of the center chunk")]
        public int index;
        [Tooltip("Set to 0 to calculate the size using the distance between the first 2 chunks")]
        public float chunkSize = 0;
        public float targetCenterOffset;
        [Tooltip("The size of the chunks loop (by how much to move a chunk when it goes off screen). Set to 0 if chunks have fixed spacing")]
        public float backToFrontDistance = 0;
        [Tooltip("The number of items in the list (should be max possible item index +1)")]
        public int itemsCount = 0;
        [Tooltip("The item index of the center chunk")]
        public int itemIndex = 0;
        [Tooltip("The item index of the first item to show in the list")]
        public int fromItemIndex = 0;
        [Tooltip("When chunk is moved, it's sibling index will changed. Chunk with highest Y coordinate will have 0 index.")]
        public bool updateSiblingIndex = false;

        [Tooltip("Do we want to reuse a small number of chunks to display a long list?\nIf so, when dragging a chunk out of the screen, it will be moved to the other side of the list and be configured as the item in that position.\nExamine the comment in the code for more details.")]
        public bool setPosition = true;

        public bool hideChunks = true;
        [Tooltip("Used to hasten the refresh of the chunks when scrolling the list fast. Keep this to a minimum because it will cause the scrolling to lag")]
        public int maxUpdatesPerFrame = 7;
        public event Action OnIndexChanged;
        public event Action<RectTransform, int> OnChunkMoved;
        /// <summary>
        /// These two counts are the chunks below and above the center chunk. Together with the
        /// center they add up to chunks.Length until LimitUsedChunks shrinks the front count.
        /// </summary>
        private int indexFromCenterToFront;
        private int indexFromCenterToBack;

        public abstract float GetPosition(Vector2 position);
        public abstract Vector2 SetPosition(Vector2 position, float value);

        protected void Awake()
        {
            if (target == null)
            {
                if (!string.IsNullOrEmpty(targetTag))
                {
                    var newTarget = GameObject.FindGameObjectWithTag(targetTag);
                    if (newTarget)
                        target = newTarget.GetComponent<RectTransform>();
                }
                if (target == null)
                    target = UIManager.instance.canvas.GetComponent<RectTransform>();
            }

            // With no chunks, the component disables itself, so Update never indexes an empty
            // array.
            if (chunks.Length < 1)
            {
                enabled = false;
                return;
            }
            // For example, 5 chunks with center index 2 give 2 chunks on each side.
            indexFromCenterToFront = chunks.Length - 1 - index;
            indexFromCenterToBack = index;

            if (chunkSize <= 0)
            {
                // The distance between the first two chunks; a single chunk uses its own size.
                chunkSize = chunks.Length > 1
                    ? Mathf.Abs(GetPosition(chunks[1].anchoredPosition) - GetPosition(chunks[0].anchoredPosition))
                    : Mathf.Abs(GetPosition(chunks[0].rect.size));
            }
            // The default loop length is one full ring. With 5 chunks of size 100 it is 500, so a
            // chunk leaving one end jumps 500 to the other.
            if (backToFrontDistance <= 0)
            {
                backToFrontDistance = chunkSize * chunks.Length;
            }
        }

        protected void Start()
        {
            RedrawChunks();
        }

        /// <summary>
        /// Stores itemsCount. When there are fewer items than chunks, it shrinks the front count so
        /// only itemsCount chunks cycle, and it shortens a loop that is still at its default
        /// length. For example, 5 chunks of 100, a back count of 2 and 3 items give a front count
        /// of 0 and a loop of 300. A custom loop length is kept.
        /// </summary>
        public void LimitUsedChunks(int count)
        {
            itemsCount = count;
            if (chunks.Length <= itemsCount)
                return;
            indexFromCenterToFront = itemsCount - 1 - indexFromCenterToBack;
            if (backToFrontDistance <= 0 || Mathf.Approximately(backToFrontDistance, chunkSize * chunks.Length))
            {
                backToFrontDistance = chunkSize * itemsCount;
            }
        }

        /// <summary>
        /// Repeats moves until none is needed, with no per-frame cap, so a large jump is caught up
        /// at once.
        /// </summary>
        public void UpdateNow()
        {
            while (MoveIfNeeded()) ;
        }

        protected void Update()
        {
            // Stops early as soon as no move is needed; fast scrolling may take several frames to
            // catch up.
            for (int i = 0; i < maxUpdatesPerFrame; ++i)
            {
                if (!MoveIfNeeded())
                    return;
            }
        }

        /// <summary>
        /// Walks every chunk from the back end of the ring to the front, wrapping array indices,
        /// and gives each the item at the same offset from the center item. For example, index 2,
        /// back count 2, itemIndex 10 and 5 chunks: i runs 0 to 4 and the items are 8 to 12.
        /// </summary>
        public void RedrawChunks()
        {
            var firstIndex = index - indexFromCenterToBack;
            var lastIndex = chunks.Length + firstIndex - 1; // -1 because firstIndex is included

            for (int i = firstIndex; i <= lastIndex; ++i)
            {
                _OnChunkMoved(chunks[i.Mod(chunks.Length)], itemIndex - index + i);
            }
            if (OnIndexChanged != null)
                OnIndexChanged();
        }

        /// <summary>
        /// Makes at most one move per call and returns whether it moved, so callers loop on it.
        /// </summary>
        private bool MoveIfNeeded()
        {
            var updated = false;

            var scrollPosition = GetPosition(target.anchoredPosition);
            float positionToRight;
            float positionToLeft;
            RectTransform frontChunk;
            RectTransform backChunk;
            if (setPosition)
            {
                // In ring mode the window is one loop long and centred on the target position
                // shifted by targetCenterOffset. For example, scroll 0, loop 500 and offset 0 give
                // a window from -250 to 250.
                positionToRight = scrollPosition + backToFrontDistance / 2 - targetCenterOffset;
                positionToLeft = scrollPosition - backToFrontDistance / 2 - targetCenterOffset;
                // The chunk at back-count steps below center is tested against the low edge; the
                // wrapped index stays valid even after index moves.
                frontChunk = chunks[(index - indexFromCenterToBack).Mod(chunks.Length)];
                // Mod as well: after LimitUsedChunks with few items the front count can be negative.
                backChunk = chunks[(index + indexFromCenterToFront).Mod(chunks.Length)];
            }
            else
            {
                // Without recycling, chunks stay in place and only the center chunk is tested
                // against a window one chunk wide, so index simply walks along the array.
                positionToRight = scrollPosition + chunkSize / 2 - targetCenterOffset;
                positionToLeft = scrollPosition - chunkSize / 2 - targetCenterOffset;
                frontChunk = backChunk = chunks[index];
            }
            // if the front chunk is too far to the left, move it right
            if (GetPosition(frontChunk.GetCombinedAnchoredPosition()) < positionToLeft && itemIndex < itemsCount - 1)
            {
                // The guard above stops this at the last item. The center moves forward one item,
                // and the jumped chunk takes the item front-count steps ahead; for example,
                // itemIndex 10 with front count 2 gives item 12.
                index++;
                itemIndex++;
                updated = true;
                if (setPosition)
                {
                    // Plain % suffices here because index has only grown.
                    index = index % chunks.Length;
                    var currentPosition = GetPosition(frontChunk.anchoredPosition);
                    // The chunk jumps a full loop forward, landing past the far end of the ring.
                    frontChunk.anchoredPosition = SetPosition(frontChunk.anchoredPosition, currentPosition + backToFrontDistance);
                    if (updateSiblingIndex)
                        frontChunk.SetAsFirstSibling();
                    var newItemIndexOnBack = itemIndex + indexFromCenterToFront;
                    _OnChunkMoved(frontChunk, newItemIndexOnBack);
                }
                else
                {
                    // Clamped so the center never runs past the last chunk when chunks are not
                    // recycled.
                    index = Mathf.Min(index, chunks.Length - 1);
                }
            }
            else
            // if the back chunk is too far to the right, move it left
            if (GetPosition(backChunk.GetCombinedAnchoredPosition()) > positionToRight && itemIndex > 0)
            {
                // The mirror of the forward case, guarded at item 0. For example, itemIndex 9 with
                // back count 2 gives the jumped chunk item 7.
                index--;
                itemIndex--;
                updated = true;
                if (setPosition)
                {
                    // Mod rather than % because index may have just dropped to -1.
                    index = index.Mod(chunks.Length);
                    var prevPos = GetPosition(backChunk.anchoredPosition);
                    backChunk.anchoredPosition = SetPosition(backChunk.anchoredPosition, prevPos - backToFrontDistance);
                    if (updateSiblingIndex)
                        backChunk.SetAsLastSibling();
                    var newItemIndexOnFront = itemIndex - indexFromCenterToBack;
                    _OnChunkMoved(backChunk, newItemIndexOnFront);
                }
                else
                {
                    index = Mathf.Max(index, 0); // avoid negative index
                }
            }
            // Listeners hear once per move, so a catch-up of several moves raises several
            // notifications.
            if (updated && OnIndexChanged != null)
                OnIndexChanged();
            return updated;
        }

        /// <summary>
        /// Shows or hides the chunk depending on its item index and notifies the OnChunkMoved listeners
        /// </summary>
        /// <param name="chunk"></param>
        /// <param name="chunkIndex">the index of the item in the list that's matching to the chunk</param>
        private void _OnChunkMoved(RectTransform chunk, int chunkIndex)
        {
            // Shows the chunk only for items in the range from fromItemIndex up to but not
            // including itemsCount. An out-of-range chunk is hidden only when hideChunks is set
            // and is otherwise left as it was. Listeners are notified either way.
            if (fromItemIndex <= chunkIndex && chunkIndex < itemsCount)
            {
                chunk.gameObject.SetActive(true);
            }
            else
            {
                if (hideChunks)
                {
                    chunk.gameObject.SetActive(false);
                }
            }
            if (OnChunkMoved != null)
                OnChunkMoved(chunk, chunkIndex);
        }
    }
}
