/*
 * A popup for one fashion slot: the slot is read from the open hash, then the bag pieces that fit
 * it and the piece worn there are drawn. The list goes through a LoopScrollView, which calls
 * OnInitFashionData to bind each item view to its data, and the worn piece reuses the same item
 * component. A "ChangeFashion" event from UserDataEventManager redraws both views while the popup
 * is active.
 */
namespace IxdeZo.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using FensaVel;
    using FensaVel.UI;
    using IxdeZo.Data;
    using UnityEngine;

    /// <summary>
    /// Lists the bag's fashion for one slot ("FashionPosition", a FashionPos) that matches the current
    /// hero, and shows what is worn there now. Both views refresh on the "ChangeFashion" event.
    /// </summary>
    public class ChangeFashionPopup : MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject btn_close;
        LoopScrollView changeFashionLoopScrollView;

        ChangeFashionItemUI myCurFashion;
        GameObject notWeared;
        GameObject des_noFashion;

        /// <summary>
        /// Set on every open, and both refresh methods read it, so they must not run before
        /// OnWindowOpen.
        /// </summary>
        FashionPos thisFashionPos;

        public override void LoadContent()
        {
            base.LoadContent();
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            changeFashionLoopScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "availableFashionList");
            myCurFashion = MMUIHelper.FindDeepChild<ChangeFashionItemUI>(gameObject, "curFashion");
            notWeared = MMUIHelper.FindDeepChild(gameObject, "noCurFashion").gameObject;
            des_noFashion = MMUIHelper.FindDeepChild(gameObject, "des_noFashion").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(Singleton<UserDataEventManager>.Instance);
            // Closed by its literal name, which must match the key the window is opened under.
            UIEventListener.Get(btn_close).onClick = a => { Singleton<MMUIManager>.Instance.CloseWindow("ChangeFashionPopup"); };
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The hash must carry a FashionPos under "FashionPosition". A missing key unboxes null
            // and throws.
            thisFashionPos = (FashionPos)hash["FashionPosition"];
            RefreshChangeFashionList();
            RefreshMyCurFashion();
        }

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (key == "ChangeFashion" && gameObject.activeSelf)
            {
                RefreshChangeFashionList();
                RefreshMyCurFashion();
            }
        }

        void RefreshMyCurFashion()
        {
            // null when nothing is worn in this slot; the placeholder then shows instead of the
            // item.
            var worn = User.Me.CurHero.BodyFashionList[thisFashionPos];
            notWeared.SetActive(worn == null);
            myCurFashion.gameObject.SetActive(worn != null);
            if (worn != null)
            {
                myCurFashion.SetFashionToChange(worn);
            }
        }

        void RefreshChangeFashionList()
        {
            var worn = User.Me.CurHero.BodyFashionList[thisFashionPos];
            // The worn piece is a copy of its bag entry, so the bag entry is left out by id.
            var available = User.Me.CurHero.BagFashionList.FindAll(fashion =>
                fashion.FaPosition == thisFashionPos && fashion.MatchCurHero && (worn == null || fashion.FasionId != worn.FasionId));
            // One scroll entry per available piece, in bag order.
            var itemDataList = new List<LoopItemData>();
            foreach (var fashion in available)
            {
                itemDataList.Add(new ChangeFashionItemUI.ChangeFashionItemData(fashion));
            }
            // The empty hint shows when no bag piece fits this slot and hero.
            des_noFashion.SetActive(itemDataList.Count == 0);
            // The scroll view keeps the data and calls OnInitFashionData to fill each item view it
            // displays.
            changeFashionLoopScrollView.CommonInitOrReset(itemDataList, OnInitFashionData);
        }

        void OnInitFashionData(LoopItemObject fashionObj, LoopItemData itemData)
        {
            // Every data item is built in RefreshChangeFashionList, so this as-cast finds a
            // ChangeFashionItemData.
            var data = itemData as ChangeFashionItemUI.ChangeFashionItemData;
            fashionObj.widget.GetComponent<ChangeFashionItemUI>().SetFashionToChange(data.FashionData);
        }
    }
}
