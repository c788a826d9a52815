using UnityEngine;

namespace Zaltarex.UI
{
    /// <summary>
    /// Grid Widths for levels are different than other buttons. This makes sure it is cell-size divisible
    /// </summary>
    [ExecuteInEditMode]
    public class GridWidthHelper : ZaltarexUIBehaviour
    {
        [SerializeField]
        private int bordersSize;
        [SerializeField]
        private int minWidth;
        [SerializeField]
        private int cellSize;

        protected void Start()
        {
            // A cellSize of 0 would make the division below meaningless, so nothing is done.
            if (cellSize == 0)
                return;
            
            // Width rounds down to minWidth plus whole cells, e.g. canvas 1000, borders 40,
            // minWidth 100, cell 150: max 960, spare 860, 5 cells, width 850.
            float max = UIManager.canvasWidth - bordersSize;
            float width = max - minWidth;
            int multiplier = Mathf.FloorToInt(width / cellSize);

            width = (multiplier * cellSize) + minWidth;

            // A zero or negative result leaves the editor width unchanged.
            if (width <= 0)
                return;
            
            Vector2 sizeDelta = rectTransform.sizeDelta;
            sizeDelta.x = width;
            rectTransform.sizeDelta = sizeDelta;
        }
    }
}
