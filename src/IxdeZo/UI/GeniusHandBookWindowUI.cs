/*
 * Provides a handbook window that lists every genius in two columns. Owned geniuses come first, in
 * the hero's list order. A divider follows, then the unowned geniuses sorted by GeniusComparer.
 * The grid is rebuilt each time the window opens and whenever the user data event manager raises
 * "GainNewGenius" while the window is active. The subscription starts in OnInitialize and ends in
 * OnDestroy. LoadContent locates the item parent and the divider that the rebuild uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Timers;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class GeniusHandBookWindowUI : FensaVel.UI.MMUIBaseWindow,FensaVel.IValueChangeEventListener
    {
        GameObject btn_back;
        UIScrollView geniusSrollView;
        Transform itemParent;
        GameObject cutOff;

        [SerializeField]
        GameObject geniusItemPrefab;

        /// <summary>
        /// These are the left and right column x positions, the first row's y, and the step per
        /// row. Row r sits at y = 259 - 175r.
        /// </summary>
        float xlCor = -175;
        float xrCor = 175;
        float yCor = 259;
        float deltaY = -175;

        public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        #region IValueChangeEventListener

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (gameObject.activeSelf)
            {
                if (key == "GainNewGenius")
                {
                    SetUnlockedGeniusUI();
                }
            }
        }

        #endregion

        #region FensaVel.UI.MMUIBaseWindow overrides
        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(Singleton<UserDataEventManager>.Instance);
            UIEventListener.Get(btn_back).onClick = BackToGeniusWindow;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }
        public override void OnWindowOpen(Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            SetUnlockedGeniusUI();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            btn_back = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            geniusSrollView = FensaVel.UI.MMUIHelper.FindDeepChild<UIScrollView>(gameObject, "geniusPanel");
            cutOff = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "cutoff").gameObject;
            itemParent = FensaVel.UI.MMUIHelper.FindDeepChild(geniusSrollView.gameObject, "itemParent");
        }

        #endregion


        public void SetUnlockedGeniusUI()
        {
            // This is the hero's own list, so owned items follow its order and are not sorted.
            List<GeniusInfo> unlockedList = User.Me.CurHero.GeniusList;
            List<GeniusInfo> unobtainList = new List<GeniusInfo>();

            foreach (GeniusInfo genius in Singleton<GeniusManager>.Instance.AllGeniusList)
            {
                if (!User.Me.CurHero.ContainsGenius(genius))
                {
                    unobtainList.Add(genius);
                }
            }

            unobtainList.Sort(new GeniusComparer());

            int index = 0;
            int col = 0;
            int row = 0;
            float x = 0;
            float y = 0;

            // Clearing happens before any new item is created, so only children from earlier
            // rebuilds are affected.
            FensaVel.UI.MMUIHelper.DestroyAllChildren(itemParent);

            foreach (GeniusInfo genius in unlockedList)
            {
                GameObject item = GameObject.Instantiate(geniusItemPrefab);
                item.GetComponent<GeniusBookSingleUI>().SetGeniusInfo(genius);
                item.transform.SetParent(itemParent);

                // Index 3 gives row 1 and column 1, placing the item at (175, 84).
                row = (int)(index / 2);
                col = index % 2;
                x = col == 0 ? xlCor : xrCor;

                y = yCor + deltaY * row;

                item.transform.localPosition = new Vector3(x, y, 0);

                item.transform.localScale = Vector3.one;
                item.transform.localRotation = Quaternion.identity;
                index++;
            }

            cutOff.SetActive(true);
            // y stays 0 only when there are no owned geniuses, because 259 - 175r is never 0 for a
            // whole r. In that case the divider sits at 345. Otherwise it sits 108 below the last
            // owned row: with three owned geniuses the last y is 84, so the divider goes to -24.
            cutOff.transform.localPosition = y == 0 ? new Vector3(0, 345, 0) : new Vector3(0, y - 108, 0);

            // An odd owned count leaves the right cell of the last row empty, so unowned items
            // start on a new row. Three owned geniuses bump index to 4, and row 2 starts.
            if (index % 2 == 1)
                index++;

            foreach (GeniusInfo genius in unobtainList)
            {
                GameObject item = GameObject.Instantiate(geniusItemPrefab);
                item.GetComponent<GeniusBookSingleUI>().SetGeniusInfo(genius);
                item.transform.SetParent(itemParent);

                row = (int)(index / 2);
                col = index % 2;
                x = col == 0 ? xlCor : xrCor;

                y = yCor + deltaY * row;

                // Unowned items are lowered by 35 to make room for the divider. The first unowned
                // row ends up 210 below the last owned row, and the divider sits 108 below it.
                item.transform.localPosition = new Vector3(x, y - 35, 0);

                item.transform.localScale = Vector3.one;
                item.transform.localRotation = Quaternion.identity;
                index++;
            }

            // The divider was switched on unconditionally above, so it is hidden here when the
            // hero owns everything.
            if (unobtainList.Count == 0)
            {
                cutOff.SetActive(false);
            }
        }

        void BackToGeniusWindow(GameObject button)
        {
            FensaVel.UI.MMUIManager.Instance.OpenWindow("GeniusWindow");
        }

        public class GeniusComparer : IComparer<GeniusInfo>
        {
            #region IComparer<Genius> Members

            /// <summary>
            /// Geniuses that can level up sort first. When both geniuses are neither unlocked nor
            /// able to level up, the one with more fragments sorts first: 9 fragments against 5
            /// gives a negative CompareTo, which is negated so the 9 comes first. Every other pair
            /// counts as equal, and List.Sort is not stable, so their order may shift.
            /// GeniusFragList must hold an entry for each compared Id.
            /// </summary>
            public int Compare(GeniusInfo x, GeniusInfo y)
            {
                if (x.IsLevelUpAvailable && !y.IsLevelUpAvailable)
                {
                    return -1;
                }
                else if (!x.IsLevelUpAvailable && y.IsLevelUpAvailable)
                {
                    return 1;
                }
                else if (!x.IsUnlocked && !x.IsLevelUpAvailable && !y.IsUnlocked && !y.IsLevelUpAvailable)
                {
                    return -User.Me.CurHero.GeniusFragList[x.Id].CompareTo(User.Me.CurHero.GeniusFragList[y.Id]);
                }
                else
                    return 0;
            }

            #endregion
        }
    }
}
