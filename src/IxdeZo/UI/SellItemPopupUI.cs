/*
 * A count picker for one bag item that ends in a sale or a use. OnWindowOpen reads "ItemInfo" and
 * the mode, labels the confirm button and resets the count to one. The plus and minus buttons go
 * through SetNum, which clamps the count and redraws it with the price. Confirm hands the count to
 * ItemManager.UseItem or HeroInfo.RemoveItem and then closes the popup.
 */
namespace IxdeZo.UI
{
    using System.Collections;
    using FensaVel.UI;
    using IxdeZo.Data;
    using UnityEngine;

    /// <summary>
    /// Sells, or with "CurSelect" "Use" uses, a chosen number of one bag item: from one up to the
    /// count the hero holds. Selling credits the item's SellPrice per unit through
    /// HeroInfo.RemoveItem.
    /// </summary>
    public class SellItemPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        GameObject btn_confirm;
        GameObject btn_add;
        GameObject btn_minus;
        UILabel label_itemName;
        UILabel label_num;
        UILabel label_price;

        ItemInfo thisItemInfo;
        int num;
        bool isUse;

        public override void LoadContent()
        {
            base.LoadContent();
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_confirm = MMUIHelper.FindDeepChild(gameObject, "btn_confirm").gameObject;
            btn_add = MMUIHelper.FindDeepChild(gameObject, "btn_add").gameObject;
            btn_minus = MMUIHelper.FindDeepChild(gameObject, "btn_minus").gameObject;
            label_itemName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_itemName");
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
            label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => { Singleton<MMUIManager>.Instance.CloseWindow("SellItemPopup"); };
            UIEventListener.Get(btn_add).onClick = a => { SetNum(num + 1); };
            UIEventListener.Get(btn_minus).onClick = a => { SetNum(num - 1); };
            UIEventListener.Get(btn_confirm).onClick = Confirm;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            thisItemInfo = hash["ItemInfo"] as ItemInfo;
            // Use mode applies only when "CurSelect" holds the string "Use". A missing key or any
            // other value means selling.
            isUse = hash.ContainsKey("CurSelect") && (hash["CurSelect"] as string) == "Use";
            label_itemName.text = thisItemInfo.Name;
            MMUIHelper.FindDeepChild<UILabel>(btn_confirm, "Label").text = isUse ? "使用" : "出售";
            SetNum(1);
        }

        void SetNum(int value)
        {
            // The count is clamped to between one and the held count. For example, when holding 5,
            // a value of 6 becomes 5 and 0 becomes 1. Holding none still gives 1, because Max is
            // applied last.
            num = System.Math.Max(1, System.Math.Min(value, User.Me.CurHero.ItemInfoList[thisItemInfo]));
            label_num.text = num.ToString();
            // The total is the per-unit price times the count; for example, a SellPrice of 20 at 3
            // gives 60. In use mode the label stays empty.
            label_price.text = isUse ? string.Empty : (thisItemInfo.SellPrice * num).ToString();
        }

        void Confirm(GameObject button)
        {
            if (isUse)
            {
                Singleton<ItemManager>.Instance.UseItem(thisItemInfo, num);
            }
            else
            {
                User.Me.CurHero.RemoveItem(thisItemInfo, num);
            }
            // The popup closes after either action, and the next open starts again from a count of
            // one.
            Singleton<MMUIManager>.Instance.CloseWindow("SellItemPopup");
        }
    }
}
