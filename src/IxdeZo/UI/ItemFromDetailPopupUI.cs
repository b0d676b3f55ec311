/*
 * Shows where an item comes from, with its icon, frame, owned count and diamond price, and offers
 * two ways to get more: buy one with diamonds, or jump to the map or dungeon that drops it.
 * OnWindowOpen stores the ItemInfo passed in the Hashtable and RefreshUI fills the widgets. The
 * click handlers wired in OnInitialize then read the same thisItemInfo. If the Hashtable has no
 * ItemInfo key, thisItemInfo and the widgets keep whatever the previous open left.
 */
namespace IxdeZo.UI
{
    using Data;
    using FensaVel;
    using FensaVel.UI;
    using System.Collections;
    using UnityEngine;

    public class ItemFromDetailPopupUI : MMUIBaseWindow
    {
        private UISprite    outBg;
        private UISprite    inBg;
        private GameObject  btn_close;
        private UISprite    itemIcon;
        private UISprite    itemFrame;
        private UILabel     itemName;
        private UILabel     itemNum;
        private UILabel     label_diamondPrice;
        private UILabel     label_commonTip;
        private GameObject  btn_commonTip;
        private GameObject  btn_diamondTip;
        private ItemInfo    thisItemInfo;

        public override void LoadContent()
        {
            base.LoadContent();

            outBg              = gameObject.FindDeepChild<UISprite>("bg");
            // Most widgets are looked up under the outer bg sprite, while the two tip buttons are
            // searched from the window root.
            inBg               = outBg.gameObject.FindDeepChild<UISprite>("inBg");
            btn_close          = outBg.gameObject.FindDeepChild("btn_close").gameObject;
            itemIcon           = outBg.gameObject.FindDeepChild<UISprite>("itemIcon");
            itemFrame          = itemIcon.gameObject.FindDeepChild<UISprite>("iFrame");
            itemNum            = outBg.gameObject.FindDeepChild<UILabel>("label_curNum");
            itemName           = outBg.gameObject.FindDeepChild<UILabel>("label_itemName");
            label_diamondPrice = outBg.gameObject.FindDeepChild<UILabel>("label_diamondTip");
            label_commonTip    = outBg.gameObject.FindDeepChild<UILabel>("label_commonTip");
            btn_commonTip      = gameObject.FindDeepChild("btn_commonTip").gameObject;
            btn_diamondTip     = gameObject.FindDeepChild("btn_diamondTip").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick       = ClosePage;
            UIEventListener.Get(btn_commonTip).onClick   = CommonTipGo;
            UIEventListener.Get(btn_diamondTip).onClick  = DiamondTipGo;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            if (hash.ContainsKey("ItemInfo"))
            {
                thisItemInfo = hash["ItemInfo"] as ItemInfo;
                RefreshUI();
            }
        }

        private void RefreshUI()
        {
            itemName.text           = thisItemInfo.Name;
            // The owned count comes from the current hero's item table, indexed by this ItemInfo.
            itemNum.text            = User.Me.CurHero.ItemInfoList[thisItemInfo].ToString();
            itemIcon.spriteName     = ItemUIUtil.GetItemSpriteName(thisItemInfo);
            itemFrame.spriteName    = ItemUIUtil.GetItemFrameSpriteName(thisItemInfo);
            label_diamondPrice.text = thisItemInfo.CommonDiamondPrice + " " + Localization.Get("buyOne");
            // Common-stage items get a fixed hint. Every other item gets the dungeon hint with
            // %id% replaced by FromDungeonId, so id 12 puts 12 in its place.
            if (thisItemInfo.FromType == ItemFromType.CommonStage)
            {
                label_commonTip.text = Localization.Get("killBossInCommonStage");
            }
            else
            {
                label_commonTip.text = Localization.Get("killBossInDungeonStage").Replace("%id%", thisItemInfo.FromDungeonId.ToString());
            }
        }

        private void DiamondTipGo(GameObject button)
        {
            // Diamond is cast to int for the comparison. With 50 diamonds and a price of 50 the
            // purchase goes through and leaves 0.
            if ((int) User.Me.CurHero.Diamond >= thisItemInfo.CommonDiamondPrice)
            {
                User.Me.CurHero.Diamond -= thisItemInfo.CommonDiamondPrice;
                User.Me.CurHero.AddNewItem(thisItemInfo, 1); //增加一个新道具
                // Notifies UserDataEventManager listeners under the diamondTipsgo key, passing
                // null for both the old and new values.
                UserDataEventManager.Instance.OnValueChange(null, null, "diamondTipsgo");
                MessageHelper.ShowShortMessage(Localization.Get("purchaseSuccess"));
            }
            else //不够
            {
                MessageHelper.ShowShortMessage(Localization.Get("notEnoughDiamond"));
            }
        }

        private void CommonTipGo(GameObject button)
        {
            // Closes this popup before opening the destination window.
            ClosePage(btn_close);
            if (thisItemInfo.FromType == ItemFromType.CommonStage)
            {
                Singleton<MMUIManager>.Instance.OpenWindow("BigMapWindow");
            }
            else
            {
                // An unlocked dungeon opens its detail window with the DungeonId; a locked one
                // falls back to the general dungeon window.
                if (Singleton<DungeonManager>.Instance.IsDungeonUnlocked(thisItemInfo.FromDungeonId))
                {
                    Singleton<MMUIManager>.Instance.OpenWindow("DungeonDetailWindow", MMUIHelper.Hash("DungeonId", thisItemInfo.FromDungeonId));
                }
                else
                {
                    Singleton<MMUIManager>.Instance.OpenWindow("DungeonWindow");
                }
            }
        }

        /// <summary>
        /// Ignores its button argument, so callers may pass any GameObject.
        /// </summary>
        private void ClosePage(GameObject button)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("ItemFromDetailPopup");
        }
    }
}
