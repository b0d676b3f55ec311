/*
 * Binds one slot of the store grid to a StoreItemInfo. Awake finds the child widgets by name and
 * wires the purchase button. SetStoreItem stores the item and draws it. After a sale or a gold or
 * diamond change, StorePageUI calls RefreshUI again on each slot. Drawing and the click both read
 * the item from thisStoreItemInfo.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One slot of the general store: the goods, their price and currency, the discount and
    /// whether they are sold out. Buying pays the price first, then the manager grants the goods.
    /// </summary>
    public class StoreItemUI : MonoBehaviour
    {
        UILabel label_name;
        UILabel label_num;
        UILabel label_price;
        UISprite sprite_currency;
        GameObject discount;
        UILabel label_discount;
        GameObject soldOut;
        GameObject btn_purchase;
        /// <summary>
        /// Null until SetStoreItem runs; RefreshUI and the purchase click both read it, so
        /// SetStoreItem must come first.
        /// </summary>
        StoreItemInfo thisStoreItemInfo;

        void Awake()
        {
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
            label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
            sprite_currency = MMUIHelper.FindDeepChild<UISprite>(gameObject, "sprite_currency");
            discount = MMUIHelper.FindDeepChild(gameObject, "discount").gameObject;
            label_discount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_discount");
            soldOut = MMUIHelper.FindDeepChild(gameObject, "soldOut").gameObject;
            btn_purchase = MMUIHelper.FindDeepChild(gameObject, "btn_purchase").gameObject;
            // The click does nothing for a sold-out item or when IsCostAvailable returns false, so
            // StoreManager is reached only after both checks pass.
            UIEventListener.Get(btn_purchase).onClick = go =>
            {
                // StoreManager.PurchaseItem never takes the price, so it is taken here.
                if (!thisStoreItemInfo.IsSoldOut && RewardHelper.IsCostAvailable(thisStoreItemInfo.ThisUsedItemType, thisStoreItemInfo.Price, "黑店购买"))
                {
                    StoreManager.Instance.PurchaseItem(thisStoreItemInfo);
                }
            };
        }

        public void SetStoreItem(StoreItemInfo item)
        {
            thisStoreItemInfo = item;
            RefreshUI();
        }

        public void RefreshUI()
        {
            // Only Equip, GeniusFrag and Item set the name; any other reward type leaves the label
            // with the text it had before.
            switch (thisStoreItemInfo.RewardType)
            {
                case CommonRewardType.Equip:
                    label_name.text = thisStoreItemInfo.Equip.Name;
                    break;
                case CommonRewardType.GeniusFrag:
                    label_name.text = thisStoreItemInfo.Genius.Name;
                    break;
                case CommonRewardType.Item:
                    label_name.text = thisStoreItemInfo.Item.Name;
                    break;
            }
            // A Value of 5 shows as "x5".
            label_num.text = "x" + thisStoreItemInfo.Value.ToString();
            label_price.text = thisStoreItemInfo.Price.ToString();
            // The sprite is looked up by the enum name of ThisUsedItemType, so the atlas needs a
            // sprite with exactly that name for each currency.
            sprite_currency.spriteName = thisStoreItemInfo.ThisUsedItemType.ToString();
            discount.SetActive(thisStoreItemInfo.IsDiscount);
            label_discount.text = thisStoreItemInfo.DiscountLable;
            soldOut.SetActive(thisStoreItemInfo.IsSoldOut);
        }
    }
}
