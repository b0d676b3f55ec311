/*
 * Shows one bag item's icon, frame, name, description and owned count, along with one action
 * button that reads Use or Sell or is hidden, depending on the item. OnWindowOpen takes the item
 * from the hash key "ItemInfo", and SetItemInfo chooses the layout before RefreshUI fills the
 * widgets. Sell hides this popup and opens the sell popup with the same item; Use hides it and
 * uses one unit.
 */
namespace IxdeZo.UI
{
    using System.Collections;
    using FensaVel;
    using FensaVel.UI;
    using IxdeZo.Data;
    using UnityEngine;
    using CodeStage.AntiCheat.ObscuredTypes;

    public class BagItemDetailPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        GameObject btn_sell;

        UILabel label_itemName;
        UILabel label_itemDes;
        UILabel label_curNum;
        UISprite itemIcon;
        UISprite itemFrame;
        UISprite bgSprite;

        ItemInfo thisItemInfo;

        public override void LoadContent()
        {
            base.LoadContent();

            bgSprite = MMUIHelper.FindDeepChild<UISprite>(gameObject, "bg");
            btn_close = MMUIHelper.FindDeepChild(bgSprite.gameObject, "btn_close").gameObject;
            btn_sell = MMUIHelper.FindDeepChild(bgSprite.gameObject, "btn_sell").gameObject;
            label_itemName = MMUIHelper.FindDeepChild<UILabel>(bgSprite.gameObject, "label_itemName");
            label_itemDes = MMUIHelper.FindDeepChild<UILabel>(bgSprite.gameObject, "label_des");
            label_curNum = MMUIHelper.FindDeepChild<UILabel>(bgSprite.gameObject, "label_curNum");
            itemIcon = MMUIHelper.FindDeepChild<UISprite>(bgSprite.gameObject, "itemIcon");
            itemFrame = MMUIHelper.FindDeepChild<UISprite>(itemIcon.gameObject, "iFrame");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            // Closing only deactivates this object instead of going through the window manager.
            UIEventListener.Get(btn_close).onClick = a => { gameObject.SetActive(false); };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            if (hash.ContainsKey("ItemInfo"))
            {
                SetItemInfo(hash["ItemInfo"] as ItemInfo);
            }
            else
            {
                Debug.LogError("必须指定道具信息");
            }
        }

        /// <summary>
        /// Items with ID 17 or 18 always get the use button, even when marked unsellable. Other
        /// unsellable items shrink the background to 204 and hide the button, and all the rest get
        /// a sell button at height 298. The click handler is set again each time so it matches the
        /// current item.
        /// </summary>
        public void SetItemInfo(ItemInfo item)
        {
            thisItemInfo = item;
            //需要两个按钮的
            if (thisItemInfo.ID == 17||thisItemInfo.ID==18)
            {
                bgSprite.height = 298;
                btn_sell.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(btn_sell,"Label").text = "使用";
                UIEventListener.Get(btn_sell).onClick = UseItemButton;
            }
            else if (thisItemInfo.CannotSell)
            {
                bgSprite.height = 204;
                btn_sell.SetActive(false);
            }
            else
            {
                bgSprite.height = 298;
                btn_sell.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(btn_sell, "Label").text = "出售";
                UIEventListener.Get(btn_sell).onClick = SellItemButton;
            }
            RefreshUI();
        }

        void RefreshUI()
        {
            itemIcon.spriteName = ItemUIUtil.GetItemSpriteName(thisItemInfo);
            itemFrame.spriteName = ItemUIUtil.GetItemFrameSpriteName(thisItemInfo);
            label_itemName.text = thisItemInfo.Name;
            label_itemDes.text = thisItemInfo.Description;
            // The owned count is looked up with the ItemInfo itself as the key.
            label_curNum.text =User.Me.CurHero.ItemInfoList[thisItemInfo].ToString();
        }

        void SellItemButton(GameObject button)
        {

            gameObject.SetActive(false);
            Singleton<MMUIManager>.Instance.OpenWindow("SellItemPopup", MMUIHelper.Hash("ItemInfo", thisItemInfo));
        }

        void UseItemButton(GameObject btn)
        {
            gameObject.SetActive(false);
            Singleton<ItemManager>.Instance.UseItem(thisItemInfo, 1);
        }
    }
}
