/*
 * Draw condition that holds when gift availability equals drawIfAvailable, so a true flag shows
 * content while the gift is ready and a false flag shows it while waiting.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.UI;

namespace Product.UI
{
    public class DrawIfCoinsGiftAvailable : ShouldDrawBase
    {
        [SerializeField]
        CoinsGiftModel coinsGiftModel;
        
        [SerializeField]
        bool drawIfAvailable;

        public override bool ShouldDraw(object message = null)
        {
            return drawIfAvailable == coinsGiftModel.IsGiftAvailable;
        }        
    }
}
