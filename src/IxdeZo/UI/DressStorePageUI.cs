/*
 * Builds a grid of fashion slots from DressStoreManager and keeps it current through value-change
 * events. Awake finds the widgets and subscribes to UserDataEventManager, and OnDestroy
 * unsubscribes. OnEnable rebuilds the page each time it is shown. A fashion refresh rebuilds every
 * slot, while a purchase or an honour change only redraws the labels and the existing slots.
 */
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The weekly dress store page of StoreWindow: one fashion for each of the six positions,
    /// bought with honour, and re-rolled by DressStoreManager every seven days.
    /// </summary>
    public class DressStorePageUI : MonoBehaviour, IValueChangeEventListener
    {
        /// <summary>
        /// Prefab cloned once per slot; each copy must carry a DressStoreItemUI.
        /// </summary>
        public GameObject DressItem;
        Transform content;
        UILabel label_honour;
        UILabel label_refreshTime;
        List<DressStoreItemUI> theList = new List<DressStoreItemUI>();

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// Events that arrive while the page is hidden are ignored, because OnEnable rebuilds
        /// everything when it shows again.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (gameObject.activeSelf)
            {
                if (key == "RefreshFashion")
                {
                    RefreshUI();
                }
                if (key == "BuyFashion" || key == "CurrentHonourChange")
                {
                    RefreshLabel();
                    theList.ForEach(t => t.RefreshUI());
                }
            }
        }

        void Awake()
        {
            content = MMUIHelper.FindDeepChild(gameObject, "content");
            label_honour = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_honour");
            label_refreshTime = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_refreshTime");
            Register(UserDataEventManager.Instance);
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
            // Old slots are destroyed and theList cleared first, so the event refreshes never walk
            // a destroyed item.
            MMUIHelper.DestroyAllChildren(content);
            theList.Clear();
            // The slots are keyed by fashion position, 1 to 6.
            for (int i = 1; i <= DressStoreManager.Instance.AllDressItemDic.Count; i++)
            {
                GameObject go = GameObject.Instantiate(DressItem);
                go.name = "DressItem" + i;
                go.transform.parent = content;
                go.transform.localScale = Vector3.one;
                // Slots sit in three columns 220 apart starting at x -330, and in rows 250 apart
                // starting at y 100. For slot 5, i-1 is 4, giving column 1 and row 1, so it sits
                // at (-110, -150).
                go.transform.localPosition = new Vector3(-330f + 220 * ((i - 1) % 3), 100f - 250 * ((i - 1) / 3), 0);
                DressStoreItemUI itemUI = go.GetComponent<DressStoreItemUI>();
                // The dictionary keys must run from 1 to Count without gaps; a missing key throws.
                itemUI.SetStoreItem(DressStoreManager.Instance.AllDressItemDic[i]);
                theList.Add(itemUI);
            }
        }

        void RefreshLabel()
        {
            label_honour.text = User.Me.CurHero.CurrentHonour.ToString();
            System.TimeSpan left = DressStoreManager.Instance.RefreshTimeSpan;
            // Only whole days and hours are shown, so 2 days 5 hours 40 minutes reads 2天5小时.
            label_refreshTime.text = string.Format("{0}天{1}小时", left.Days, left.Hours);
        }
    }
}
