/*
 * Mailbox window that shows the manager's mails in a recycling loop scroll view. Opening it only
 * asks MailBoxManager for server data; the list is redrawn when the "RecieveAMail" or "ZeroMail"
 * event arrives while the window is active. Each mail is wrapped in MailShowData so the scroll
 * view can hand it back to OnInitMailsInScrollData, which passes it to the column's MailColumnUI.
 * The window subscribes at initialization and unsubscribes when destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using FensaVel.UI;
using FensaVel;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// Carries one MailData through the loop scroll view's item data list.
    /// </summary>
    public class MailShowData : LoopItemData
    {
        public MailData thisMail;

        public MailShowData(MailData inMail)
        {
            thisMail = inMail;
        }
    }


    public class MailBoxWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        public GameObject MailDataColumn;

        GameObject ItemParent;
        GameObject CloseButton;
        GameObject RecieveAllButton;
        LoopScrollView ScrollContent;
        GameObject EmptyInfo;

        List<GameObject> MailDataObjectList = new List<GameObject>();

        #region 接口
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
            // Both keys lead to the same full redraw, and both are ignored while the window is
            // inactive.
            if (key == "RecieveAMail" && gameObject.activeSelf)
            {
                RefreshMailBoxUI();
            }

            if (key == "ZeroMail" && gameObject.activeSelf)
            {
                RefreshMailBoxUI();
            }
        }
        #endregion

        public override void OnInitialize()
        {
            base.OnInitialize();

            Register(UserDataEventManager.Instance);

            UIEventListener.Get(RecieveAllButton).onClick = OnRecieveAllButtonClick;
            UIEventListener.Get(CloseButton).onClick = OnCloseButtonClick;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(UserDataEventManager.Instance);
        }

        public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // No redraw happens here; the scroll is rebuilt in RefreshMailBoxUI, which this window
            // calls from the events above.
            MailBoxManager.Instance.AskForServerData();
        }

        void OnCloseButtonClick(GameObject button)
        {
            MMUIManager.Instance.CloseWindow("MailBoxPopup");
        }

        void OnRecieveAllButtonClick(GameObject button)
        {
            MailBoxManager.Instance.TryReceiveAllMails();
        }

        public override void LoadContent()
        {
            CloseButton = MMUIHelper.FindDeepChild(gameObject, "CloseButton").gameObject;
            RecieveAllButton = MMUIHelper.FindDeepChild(gameObject, "RecieveAllButton").gameObject;
            ItemParent = MMUIHelper.FindDeepChild(gameObject, "ItemParent").gameObject;
            ScrollContent = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "MailBoxScroll");
            EmptyInfo = MMUIHelper.FindDeepChild(gameObject, "EmptyInfo").gameObject;
        }

        public void RefreshMailsInScroll()
        {
            List<LoopItemData> dataList = new List<LoopItemData>();
            List<MailData> currentData = new List<MailData>();
            currentData = MailBoxManager.Instance.CurrentMailDataList;

            // Walking backwards puts the last mail of CurrentMailDataList at the top: mails A, B,
            // C display as C, B, A.
            for (int i = currentData.Count-1; i>= 0; i--)
            {
                MailShowData per = new MailShowData(currentData[i]);
                dataList.Add(per);
            }

            // The callback binds each column object to its item data when the scroll view asks for
            // it.
            ScrollContent.CommonInitOrReset(dataList, OnInitMailsInScrollData);
        }

        void OnInitMailsInScrollData(LoopItemObject mailColumn, LoopItemData itemData)
        {
            MailShowData mailData = itemData as MailShowData;
            // The column's widget carries the MailColumnUI that renders the wrapped mail.
            MailColumnUI mailColumnData = mailColumn.widget.GetComponent<MailColumnUI>();
            mailColumnData.InitializeMailColumn(mailData.thisMail);
        }

        public void RefreshMailBoxUI()
        {
            RefreshMailsInScroll();
            // The empty notice is hidden first and shown again only when the manager holds no
            // mails.
            EmptyInfo.SetActive(false);
            if(MailBoxManager.Instance.CurrentMailDataList.Count == 0)
            {
                EmptyInfo.SetActive(true);
            }
        }
    }
}
