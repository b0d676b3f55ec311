/*
 * Draws one consumable item cell in the bag: the held count, icon and frame. Awake caches the
 * widgets, and SetItemInfo stores the item and redraws it. A click opens a popup chosen by the
 * item's ID and passes the item along.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class ItemUI : MonoBehaviour
    {
        #region Variables_Private
        private UILabel num = null;

        private UISprite itemIcon = null;

        private UISprite itemFrame = null;

        private ItemInfo thisItemInfo = null;
        #endregion

        #region Variables_Public
        /// <summary>
        /// Payload for one bag cell in a looping list; it wraps the ItemInfo to draw.
        /// </summary>
        public class BagItemData : LoopItemData
        {
            public ItemInfo ItemData;

            public BagItemData(ItemInfo itemData)
            {
                ItemData = itemData;
            }
        }

        #endregion

        #region UnityEngine_Methods
            private void Awake() {
        LoadContent();
    }

    private void Start()
    {

    }

    private void Update()
    {

    }
        #endregion

        #region Methods_Private
        private void OnClick()
        {
            // The item ID chooses the popup. ID 34 opens PetColorPopup with no arguments, and IDs
            // 26 and 27 both open SellItemPopup preselected on "Use". Every other ID opens
            // BagItemDetailPopup with the item.
            if (thisItemInfo.ID == 34)
            { Singleton<MMUIManager>.Instance.OpenWindow("PetColorPopup"); }
            else if (thisItemInfo.ID == 26)
            {
                Singleton<MMUIManager>.Instance.OpenWindow("SellItemPopup", MMUIHelper.Hash(new object[]{ 
                    "ItemInfo", thisItemInfo, "CurSelect", "Use"}));
            }
            else if (thisItemInfo.ID == 27)
            {
                Singleton<MMUIManager>.Instance.OpenWindow("SellItemPopup", MMUIHelper.Hash(new object[] { 
                    "ItemInfo", thisItemInfo, "CurSelect", "Use" }));
            }
            else
            {
                Singleton<MMUIManager>.Instance.OpenWindow("BagItemDetailPopup", MMUIHelper.Hash(new object[2]
                {
                    "ItemInfo",
                    thisItemInfo
                }));
            }
        }

        public void SetItemInfo(ItemInfo itemInfo)
        {
            thisItemInfo = itemInfo;

            RefreshUI();
        }

        private void RefreshUI()
        {
            // The count is read from the hero's ItemInfoList, keyed by this item, rather than
            // stored on the cell, so it reflects the holding at refresh time.
            num.text = User.Me.CurHero.ItemInfoList[thisItemInfo].ToString();

            itemIcon.spriteName = ItemUIUtil.GetItemSpriteName(thisItemInfo);

            itemFrame.spriteName = ItemUIUtil.GetItemFrameSpriteName(thisItemInfo);
        }

        private void LoadContent()
        {
            num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "num");

            itemIcon = GetComponent<UISprite>();

            itemFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
        }
        #endregion
    }
}
