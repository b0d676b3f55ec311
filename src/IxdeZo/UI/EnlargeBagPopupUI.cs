/*
 * A popup that sells ten more bag slots for diamonds. LoadContent caches the buttons and labels,
 * OnInitialize wires the buttons, and each OnWindowOpen redraws from the hero's current capacity.
 * The price table in CommonData is keyed by current capacity; a capacity with no entry closes the
 * popup.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class EnlargeBagPopupUI : MMUIBaseWindow
    {
        #region Variables_Private

        private GameObject btn_close = null;

        private GameObject btn_purchase = null;

        private UILabel label_price = null;

        private UILabel label_curValue = null;

        private UILabel label_nextValue = null;
        #endregion

        #region Methods_Public_Override

        public override void LoadContent()
        {
            base.LoadContent();
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;

            btn_purchase = MMUIHelper.FindDeepChild(gameObject, "btn_purchase").gameObject;

            label_price = MMUIHelper.FindDeepChild<UILabel>(btn_purchase, "valueLabel");

            label_curValue = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_curValue");

            label_nextValue = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_nextValue");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            UIEventListener.Get(btn_close).onClick = ClosePage;

            UIEventListener.Get(btn_purchase).onClick = Purchase;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            RefreshUI();
        }
        #endregion

        #region Methods_Private
        private void RefreshUI()
        {
            // The capacity is cast to int for the cost-table lookup. A missing entry means no
            // further enlargement is offered, so the window closes instead of drawing.
            if (! Singleton<CommonData>.Instance.EnlargeBagCost.ContainsKey((int)User.Me.CurHero.BagCapacity))
            {
                ClosePage(btn_close);
            }
            else
            {
                label_curValue.text = User.Me.CurHero.BagCapacity.ToString();

                // Example: a capacity of 40 shows 40 and 50, priced at the table entry for 40.
                label_nextValue.text = ((int)User.Me.CurHero.BagCapacity + 10).ToString();

                label_price.text = Singleton<CommonData>.Instance.EnlargeBagCost[(int)User.Me.CurHero.BagCapacity].ToString();
            }

        }
        private void ClosePage(GameObject button)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("EnlargeBagPopup");
        }

        private void Purchase(GameObject button)
        {
            // The diamond total, cast to int, must reach the price listed for the current
            // capacity.
            if ((int)User.Me.CurHero.Diamond >= Singleton<CommonData>.Instance.EnlargeBagCost[(int)User.Me.CurHero.BagCapacity])
            {
                User.Me.CurHero.EnlargeBagCap();
                // The redraw reads the enlarged capacity. If the table has no price for it,
                // RefreshUI closes the window.
                RefreshUI();

                MessageHelper.ShowShortMessage(new string[] { "背包扩容成功！" });
            }
            else
            {
                MessageHelper.ShowShortMessage(new string[] { Localization.Get("notEnoughDiamond") });
            }

        }
        #endregion

    }
}
