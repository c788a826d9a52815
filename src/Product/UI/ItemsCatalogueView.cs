/*
 * Builds the scrolling items catalogue once, in Awake. Each catalogue category is split into
 * pooled panels of at most maxItemsPerPanel items. Static child panels are then filled from a
 * separate category. Every panel gets a running number that serves as its scroll-anchor name and
 * its key in panelsAnchors. When the scroll view reports an anchor change, Draw looks up that
 * panel and makes it current in the shared panel model; the first pooled panel becomes current if
 * none was set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zaltarex.Utils;
using Zaltarex;
using Zaltarex.Collections;
using Zaltarex.InAppPurchase;
using Zaltarex.UI;

namespace Product.UI
{
    [RequireComponent(typeof(GameObjectPool))]
    public class ItemsCatalogueView : UIView, IUIMessagesSubscriber
    {
        [SerializeField]
        ItemsCatalogueModel itemsCatalogueModel;

        [SerializeField]
        int maxItemsPerPanel;

        [SerializeField]
        SnappingScrollView snappingScrollView;

        [SerializeField]
        CurrentItemsPanelModel currentPanelModel;

        GameObjectPool panelsPool;
        /// <summary>
        /// Running panel number shared by both populate methods, so static panels are numbered
        /// after all pooled ones.
        /// </summary>
        int panelsCount;

        // static panels
        [ImplementsAllInterfaces(typeof(IItemsCategoryModel))]
        [SerializeField]
        UnityEngine.Object staticPanelsCategoryModel;

        PoolableItemsPanelModel[] staticPanels;

        /// <summary>
        /// Maps anchor names, which are the panel numbers as strings, to panels for lookup in Draw.
        /// </summary>
        Dictionary<string, IItemsPanelModel> panelsAnchors = new Dictionary<string, IItemsPanelModel>();

        protected override void Awake()
        {
            base.Awake();

            panelsPool = GetComponent<GameObjectPool>();
            // Every pooled panel is returned before any is borrowed, so the layout is rebuilt from
            // an empty pool.
            panelsPool.ReturnAll();
            staticPanels = GetComponentsInChildren<PoolableItemsPanelModel>();

            PopulateItemsPanels();
            // Must follow PopulateItemsPanels so the static panels receive the later numbers.
            PopulateStaticPanels();
        }

        public override void Draw(object message = null)
        {
            base.Draw(message);

            if (message != null && message.GetType() == typeof(AnchorChangedMessage))
            {
                string anchor = snappingScrollView.CurrentAnchor;
                // The anchor must be one registered during Awake; an unknown name makes this
                // dictionary lookup throw.
                IItemsPanelModel panelModel = panelsAnchors[anchor];
                currentPanelModel.CurrentPanel = panelModel;
            }
        }

        public void SubscribeToRefreshMessages(UIController controller)
        {
            controller.SubscribeToRefreshMessage(typeof(AnchorChangedMessage));
        }

        public void SubscribeToHideMessages(UIController controller)
        {
        }

        void PopulateItemsPanels()
        {
            var itemsCategories = itemsCatalogueModel.ItemsCategories;

            foreach (var itemsCategory in itemsCategories)
            {
                int itemsCount = itemsCategory.GetItemsCount();
                // Example: 10 items with a maximum of 4 per panel gives ceil(2.5) = 3 panels,
                // holding 4, 4 and 2 items.
                int categoryPanelsCount = Mathf.CeilToInt((float)itemsCount / maxItemsPerPanel);
                int panelItemsCount = maxItemsPerPanel;
                for (int panelIndex = 0, index = 0; panelIndex < categoryPanelsCount; panelIndex++)
                {
                    // This only triggers for the last panel; in the example, index 8 plus 4
                    // exceeds 10, so the size drops to 2.
                    if (index + panelItemsCount > itemsCount)
                        panelItemsCount = itemsCount - index;

                    IItemModel[] items = new IItemModel[panelItemsCount];
                    for (int i = 0; i < panelItemsCount; i++)
                        items[i] = itemsCategory.GetItemAt(i + index);

                    // panelsCount is post-incremented, so this panel's number, and therefore its
                    // anchor, is panelsCount - 1.
                    PoolableItemsPanelModel panelModel = panelsPool.Borrow<PoolableItemsPanelModel>(items, itemsCategory, panelsCount++);
                    if (currentPanelModel.CurrentPanel == null)
                        currentPanelModel.CurrentPanel = panelModel;

                    ScrollViewAnchor panelAnchor = panelModel.gameObject.GetComponent<ScrollViewAnchor>();
                    panelAnchor.anchor = (panelsCount - 1).ToString();
                    panelsAnchors[panelAnchor.anchor] = panelModel;

                    index += panelItemsCount;
                }
            }
        }

        private void PopulateStaticPanels()
        {
            var categoryModel = staticPanelsCategoryModel as IItemsCategoryModel;
            int itemsCount = categoryModel.GetItemsCount();
            int panelItemsCount = 0;
            for (int panelIndex = 0; panelIndex < staticPanels.Length; panelIndex++)
            {
                var panel = staticPanels[panelIndex];

                // Each static panel takes the smaller of the maximum and the items left; with 6
                // items and a maximum of 4, two panels get 4 and 2, and any further panel gets an
                // empty array.
                panelItemsCount = System.Math.Min(maxItemsPerPanel, itemsCount);
                IItemModel[] items = new IItemModel[panelItemsCount];
                for (int i = 0; i < panelItemsCount; i++)
                    items[i] = categoryModel.GetItemAt(i + panelIndex * maxItemsPerPanel);

                panel.Activate(items, categoryModel, panelsCount++);

                ScrollViewAnchor panelAnchor = panel.GetComponent<ScrollViewAnchor>();
                panelAnchor.anchor = (panelsCount - 1).ToString();
                panelsAnchors[panelAnchor.anchor] = panel;
                // Moves each static panel after the pooled panels in the hierarchy, matching their
                // later anchor numbers.
                panel.transform.SetAsLastSibling();

                itemsCount -= panelItemsCount;
            }
        }
    }
}
