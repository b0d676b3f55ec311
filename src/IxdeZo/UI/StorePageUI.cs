/*
 * Builds the store grid from StoreManager.Instance.AllStoreItemInfo and keeps it in step with user
 * data. RefreshUI rebuilds every StoreItemUI slot. Value-change events from UserDataEventManager
 * either rebuild the grid after a new roll, or only redraw the existing slots and the currency
 * labels after a sale or a gold or diamond change. theList holds the live slots for those redraws.
 * The back button closes StoreWindow and opens StoreWindowUI.sourceWindowKey, or CastleWindow when
 * that key is empty.
 */
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The general ("black") store page of StoreWindow: six random goods bought with gold or
    /// diamonds, and a refresh paid in diamonds a limited number of times a day.
    /// </summary>
    public class StorePageUI : MonoBehaviour, IValueChangeEventListener
    {
        /// <summary>
        /// Prefab instantiated once per store item; it must carry a StoreItemUI component.
        /// </summary>
        public GameObject StoreItem;
        GameObject btn_back;
        GameObject btn_refresh;
        Transform content;
        UILabel label_refreshPrice;
        UILabel label_leftTimes;
        UILabel label_gold;
        UILabel label_diamond;
        /// <summary>
        /// The slots created by the last RefreshUI; it is emptied and refilled together with the
        /// content children.
        /// </summary>
        List<StoreItemUI> theList = new List<StoreItemUI>();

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
            // Events that arrive while the page is hidden are dropped; the RefreshUI in OnEnable
            // brings the page up to date when it is shown again.
            if (gameObject.activeSelf)
            {
                if (key == UserDataEventManager.EventName.RefreshStoreItem)
                {
                    RefreshUI();
                }
                if (key == UserDataEventManager.EventName.SoldStoreItem || key == "Gold" || key == "Diamond")
                {
                    RefreshLabel();
                    // Sales and currency changes redraw the existing slots in place rather than
                    // building new ones.
                    theList.ForEach(t => t.RefreshUI());
                }
            }
        }

        void Awake()
        {
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            btn_refresh = MMUIHelper.FindDeepChild(gameObject, "btn_refresh").gameObject;
            content = MMUIHelper.FindDeepChild(gameObject, "content");
            label_refreshPrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_refreshPrice");
            label_leftTimes = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_leftTimes");
            label_gold = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_gold");
            label_diamond = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_diamond");
            // Subscribed for the object's whole lifetime and removed in OnDestroy, so the manager
            // no longer calls into a destroyed page.
            Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_refresh).onClick = go =>
            {
                // The day's refreshes are limited and paid in diamonds; the manager only rolls.
                if (DailyDataManager.Instance.IsRefreshTimeAvailable(PurchaseTimesType.BlackStore))
                {
                    StoreManager.Instance.RefreshStoreItemInfo();
                }
            };
            UIEventListener.Get(btn_back).onClick = go =>
            {
                MMUIManager.Instance.CloseWindow("StoreWindow");
                if (string.IsNullOrEmpty(StoreWindowUI.sourceWindowKey))
                {
                    MMUIManager.Instance.OpenWindow("CastleWindow");
                }
                else
                {
                    MMUIManager.Instance.OpenWindow(StoreWindowUI.sourceWindowKey);
                    // Emptied after use, so a later open without a "Source" entry returns to the
                    // castle.
                    StoreWindowUI.sourceWindowKey = string.Empty;
                }
            };
        }

        void OnEnable()
        {
            RefreshUI();
        }

        void OnDestroy()
        {
            UnRegister(UserDataEventManager.Instance);
        }

        public void RefreshUI()
        {
            RefreshLabel();
            // Clearing the content children and theList together keeps theList matched to the
            // slots that exist.
            MMUIHelper.DestroyAllChildren(content);
            theList.Clear();
            // The slots are keyed 1 to 6.
            for (int i = 1; i <= StoreManager.Instance.AllStoreItemInfo.Count; i++)
            {
                GameObject go = GameObject.Instantiate(StoreItem);
                go.name = "StoreItem" + i;
                go.transform.parent = content;
                go.transform.localScale = Vector3.one;
                // Three columns 220 apart and rows 250 apart: i=1 sits at (-330, 100), i=3 at
                // (110, 100), i=4 at (-330, -150) and i=6 at (110, -150).
                go.transform.localPosition = new Vector3(-330f + 220 * ((i - 1) % 3), 100f - 250 * ((i - 1) / 3), 0);
                StoreItemUI itemUI = go.GetComponent<StoreItemUI>();
                // Reads key i, so every key from 1 through Count must be present.
                itemUI.SetStoreItem(StoreManager.Instance.AllStoreItemInfo[i]);
                theList.Add(itemUI);
            }
        }

        void RefreshLabel()
        {
            label_refreshPrice.text = StoreManager.Instance.CurrentRefreshPrice.ToString();
            // Shows remaining refreshes over allowed refreshes; 2 left of 5 gives "(2/5)".
            label_leftTimes.text = string.Format("({0}/{1})", DailyDataManager.Instance.LeftBlackStoreTime.ToString(), DailyDataManager.Instance.PrivilegeData.BlackStoreRefreshTime.ToString());
            label_gold.text = ((int)User.Me.CurHero.Gold).ToString();
            label_diamond.text = User.Me.CurHero.Diamond.ToString();
        }
    }
}
