/*
 * Each open refills the labels, the callback and the ticket row from the hash. The purchase button
 * only invokes the stored callback and does not close the window, while the close button closes
 * it.
 */
using System;
using System.Collections;
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// Buying more of a daily count (MessageHelper.ShowPurchaseTimesMessage): "Title", "Content",
    /// "ContentTips", the diamond "Price" and, when given, the ticket "Item" held; the purchase
    /// button runs "PurchaseCallBack", which checks and pays and opens this again with the next
    /// price.
    /// </summary>
    public class NormalPurchasePopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        GameObject btn_purchase;
        UILabel label_title;
        UILabel label_content;
        UILabel label_tips;
        UILabel label_price;
        GameObject item;
        UILabel label_itemNum;

        Action purchaseCallBack;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_purchase = MMUIHelper.FindDeepChild(gameObject, "btn_purchase").gameObject;
            label_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_title");
            label_content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
            label_tips = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_tips");
            label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
            item = MMUIHelper.FindDeepChild(gameObject, "item").gameObject;
            label_itemNum = MMUIHelper.FindDeepChild<UILabel>(item, "label_itemNum");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
            // The window stays open here, and whatever the callback does decides what follows.
            UIEventListener.Get(btn_purchase).onClick = a =>
            {
                if (purchaseCallBack != null)
                    purchaseCallBack();
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            label_title.text = hash["Title"] as string;
            label_content.text = hash["Content"] as string;
            label_tips.text = hash["ContentTips"] as string;
            // Unlike the string keys, "Price" must be present: a missing key yields null, and
            // calling ToString on it throws. Any boxed number works, e.g. 50 becomes "50".
            label_price.text = hash["Price"].ToString();
            purchaseCallBack = hash["PurchaseCallBack"] as Action;
            ItemInfo ticket = hash["Item"] as ItemInfo;
            // The ticket row is shown only when an ItemInfo was passed under "Item". Otherwise it
            // stays hidden and its count is not read.
            item.SetActive(ticket != null);
            if (ticket != null)
            {
                // The count is looked up in the hero's ItemInfoList, with that ItemInfo as the
                // key.
                label_itemNum.text = User.Me.CurHero.ItemInfoList[ticket].ToString();
            }
        }
    }
}
