/*
 * Shows the current hero's genius entries as a grid of selectable items so one can be picked for a
 * guild gift request. RefreshUI rebuilds the grid from User.Me.CurHero.GeniusList. A
 * chooseOneRequestGenius value change received through UserDataEventManager records chosenID and
 * fades the other items. The accept button then sends that ID, with the RequestNum GeniusManager
 * gives for it, through GuildDataManager. LoadContent has to fill the button and parent fields
 * before OnInitialize wires the clicks.
 */
using UnityEngine;
using System.Collections;
using IxdeZo.UI;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using System.Collections.Generic;

namespace IxdeZo.UI
{
    public class GuildGeniusRequestPopupUI : MMUIBaseWindow, IValueChangeEventListener
    {
        /// <summary>
        /// Prefab cloned once per listed genius; it has to carry an OptionalRequestGeniusItemUI,
        /// because both the refresh and the selection handler look that component up.
        /// </summary>
        public GameObject geniusItem;

        private UIScrollView bigScroll;
        private GameObject itemParent;
        private GameObject btn_accept;
        private GameObject btn_close;
        private GameObject emptyInfo;

        /// <summary>
        /// ID of the selected genius; 0 means no selection and makes the accept button send
        /// nothing. RefreshScroll does not reset it, so it keeps its value across refreshes.
        /// </summary>
        public int chosenID;
        /// <summary>
        /// Items built by the latest RefreshScroll, kept so the next refresh can destroy them and
        /// the selection handler can fade the ones not chosen.
        /// </summary>
        private List<GameObject> geniusItemList = new List<GameObject>();
        public GuildGeniusRequestPopupUI()
            : base()
        {
        }

        /// <summary>
        /// Subscribes to UserDataEventManager and binds both buttons, so LoadContent must already
        /// have found btn_accept and btn_close.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            this.Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_accept).onClick = OnAcceptButtonClick;
            UIEventListener.Get(btn_close).onClick = OnCloseButtonClick;
        }

        #region ui callback
        /// <summary>
        /// Rebuilds the grid on every open, because value changes that arrive while the window is
        /// inactive are ignored.
        /// </summary>
        public override void OnWindowOpen(System.Collections.Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            this.RefreshUI();
        }

        public override void LoadContent()
        {
            btn_accept = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "acceptBtn").gameObject;
            itemParent = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "ItemParent").gameObject;
            btn_close = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "CloseButton").gameObject;
            emptyInfo = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "emptyInfo").gameObject;
        }
        #endregion
        #region IValueChangeEventListener	
        public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += new FensaVel.ValueChangeDelete(UIResponceOnValueChange);
        }

        public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= new FensaVel.ValueChangeDelete(UIResponceOnValueChange);
        }
        #endregion

        #region value changed
        /// <summary>
        /// Acts only while the window's GameObject is active; the key decides which branch runs.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (gameObject.activeSelf)
            {

                if (key == "refreshGeniusRequestPopup")
                {
                    RefreshUI();
                }

                if (key == "chooseOneRequest")
                {

                }
                if (key == "chooseOneRequestGenius")
                {
                    // newValue is converted to a string and parsed, so a non-integer value throws
                    // FormatException and a null one throws NullReferenceException. Items whose
                    // curGeniusID differs are faded and the chosen one is left as is; choosing 12
                    // among 10, 12 and 15 fades 10 and 15.
                    chosenID = int.Parse(newValue.ToString());
                    foreach (GameObject obj in geniusItemList)
                    {
                        if (obj.GetComponent<OptionalRequestGeniusItemUI>().curGeniusID != chosenID)
                        {
                            obj.GetComponent<OptionalRequestGeniusItemUI>().BGFade();
                        }
                    }
                }
            }
        }
        #endregion

        #region button call back
        /// <summary>
        /// An empty list closes the window first. A zero chosenID then returns before anything is
        /// sent. Otherwise the chosen ID goes out with the RequestNum that GeniusManager reports
        /// for it.
        /// </summary>
        private void OnAcceptButtonClick(GameObject btn)
        {
            if (geniusItemList.Count == 0)
            {
                MMUIManager.Instance.CloseWindow("GuildGeniusRequestPopup");
            }

            if (chosenID == 0)
            {
                return;
            }
         
            GuildDataManager.Instance.SendGeniusRequest(chosenID, GeniusManager.Instance.GetGeniusInfoById(chosenID).RequestNum);
        }

        private void OnCloseButtonClick(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow("GuildGeniusRequestPopup");
        }
        #endregion

        #region normal methods
        /// <summary>
        /// Does nothing when the player is not in a guild, so the items already built stay as they
        /// are.
        /// </summary>
        public void RefreshUI()
        {
            if (!GuildDataManager.Instance.MyCurrentGuildStatus.IsInGuild)
            {
                return;
            }
            RefreshScroll();
        }

        public void RefreshScroll()
        {
            // Objects built by an earlier refresh are destroyed before the list is cleared.
            foreach (GameObject obj in geniusItemList)
            {
                GameObject.Destroy(obj);
            }
            // Dropping the destroyed references keeps the selection handler from reaching items of
            // an earlier refresh.
            geniusItemList.Clear();

            List<GeniusInfo> unlockedGeniusList = new List<GeniusInfo>();
            foreach (GeniusInfo info in User.Me.CurHero.GeniusList)
            {
                //在天赋里凑碎片就不需要送东西了
                if(info.unlockNextLevelHonour != -1)
                {
                    // Entries whose unlockNextLevelHonour is -1 are skipped, so they get no item
                    // and do not count against the empty notice.
                    unlockedGeniusList.Add(info);
                }
            }

            for (int i = 0; i < unlockedGeniusList.Count; i++)
            {
                GameObject go = (GameObject)GameObject.Instantiate(geniusItem);
                go.transform.parent = itemParent.transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                // Four columns 145 units apart, each row 145 lower: index 5 falls in column 1, row
                // 1, at (-67, 160).
                go.transform.localPosition = new Vector3(-212 + (i % 4) * 145, 305 - (i / 4) * 145, 0);
                go.GetComponent<OptionalRequestGeniusItemUI>().InitItem(unlockedGeniusList[i].Id);
                geniusItemList.Add(go);
            }

            // emptyInfo shows only when no genius passed the filter.
            if (geniusItemList.Count == 0)
            {
                emptyInfo.SetActive(true);
            }
            else
            {
                emptyInfo.SetActive(false);
            }
        }
        #endregion
    }
}
