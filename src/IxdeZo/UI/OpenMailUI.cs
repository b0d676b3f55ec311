/*
 * Popup window that shows one mail in full: title, body, send time, sender and one slot per
 * reward, plus receive and close buttons. The window manager drives it. LoadContent caches the
 * child widgets and OnInitialize wires the buttons to them. OnWindowOpen rebuilds the content from
 * MailBoxManager.BeingReadingMail, which MailColumnUI sets just before opening "OpenMailPopup".
 * Receiving passes CurrentMailData to MailBoxManager.TryReceiveAMail and closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class OpenMailUI : MMUIBaseWindow, IValueChangeEventListener
	{
        /// <summary>
        /// Slot prefabs for each reward group, each carrying a MailItemUI component.
        /// RefreshOpenMailWindowUI picks one by reward type.
        /// </summary>
        public GameObject MailItemC;
        public GameObject MailItemE;
        public GameObject MailItemG;
        public GameObject MailItemI;
        public GameObject MailItemP;
        public GameObject MailItemJ;
        private GameObject TitleLabel;
        private GameObject MainTextLabel;
        private GameObject DateLabel;
        private GameObject SenderNameLabel;
        private GameObject RecieveButton;
        private GameObject CloseButton;

        private GameObject ItemParent;

        /// <summary>
        /// Mail on display. RefreshOpenMailWindowUI sets it and the receive handler reads it.
        /// </summary>
        public MailData CurrentMailData;

        /// <summary>
        /// Slots from the last refresh. They are destroyed at the start of the next one.
        /// </summary>
        private List<GameObject> MailItemObjectList = new List<GameObject>();

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += new ValueChangeDelete(UIResponceOnValueChange);
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete(UIResponceOnValueChange);
        }

        /// <summary>
        /// Empty handler. Register is not called anywhere in this class.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
        }


        /// <summary>
        /// Caches child widgets by name. Here the receive button child is named ReceiveButton,
        /// while MailColumnUI looks for RecieveButton.
        /// </summary>
        public override void LoadContent()
        {
            TitleLabel = this.gameObject.FindDeepChild("TitleLabel").gameObject;
            DateLabel = this.gameObject.FindDeepChild("DateLabel").gameObject;

            MainTextLabel = this.gameObject.FindDeepChild("MainLabel").gameObject;
            RecieveButton = this.gameObject.FindDeepChild("ReceiveButton").gameObject;
            CloseButton = this.gameObject.FindDeepChild("CloseButton").gameObject;

            SenderNameLabel = this.gameObject.FindDeepChild("SenderLabel").gameObject;

            ItemParent = this.gameObject.FindDeepChild("ItemParent").gameObject;

        }

        /// <summary>
        /// Reads CloseButton and RecieveButton, so LoadContent has to have run before this.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(CloseButton).onClick = OnCloseButtonClick;
            UIEventListener.Get(RecieveButton).onClick = OnRecieveButtonClick;

        }

        void OnCloseButtonClick(GameObject button)
        {
            MMUIManager.Instance.CloseWindow("OpenMailPopup");
        }

        /// <summary>
        /// A mail already received is ignored and the popup stays open. Otherwise TryReceiveAMail
        /// is called and the popup is closed straight after the call.
        /// </summary>
        void OnRecieveButtonClick(GameObject button)
        {
            if (this.CurrentMailData.IsReceived) return;
            MailBoxManager.Instance.TryReceiveAMail(this.CurrentMailData);
            MMUIManager.Instance.CloseWindow("OpenMailPopup");

        }

        /// <summary>
        /// base.OnWindowOpen runs first, then the content is rebuilt from the mail that
        /// MailColumnUI stored in BeingReadingMail.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            RefreshOpenMailWindowUI(MailBoxManager.Instance.BeingReadingMail);
        }


        /// <summary>
        /// Can also be called directly with another mail. It replaces CurrentMailData and all shown
        /// text, then rebuilds the slots under ItemParent.
        /// </summary>
        public  void RefreshOpenMailWindowUI(MailData thisMail)
        {
            for(int i = 0; i< MailItemObjectList.Count;i ++)
            {
                Destroy(MailItemObjectList[i]);
            }
            CurrentMailData = thisMail;

            TitleLabel.GetComponent<UILabel>().text = thisMail.MailTitle;
            MainTextLabel.GetComponent<UILabel>().text = thisMail.MailText;
            DateLabel.GetComponent<UILabel>().text = thisMail.SendTime;
            SenderNameLabel.GetComponent<UILabel>().text = thisMail.SenderName;

            // Slot x = -196 + 111 * i at y -69, so rewards 0, 1, 2 sit at -196, -85 and 26.
            // GuildGold and FashionReward match no branch here, so such a reward gets no slot and
            // leaves an empty place at its index.
            for (int i = 0; i < thisMail.RewardInMailList.Count; i++)
            {
                CommonRewardType currentRewardType = thisMail.RewardInMailList[i].RewardType;
                if (currentRewardType == CommonRewardType.Gold
                    || currentRewardType == CommonRewardType.Diamond
                    || currentRewardType == CommonRewardType.Melten
                    || currentRewardType == CommonRewardType.Honour)
                {
                    GameObject itemGameObject = Instantiate(MailItemC) as GameObject;
                    // Assigning transform.parent keeps the world position, so the local position
                    // and scale are set right after.
                    itemGameObject.transform.parent = this.ItemParent.transform;

                    itemGameObject.transform.localPosition = new Vector3(-196 + 111 * i, -69, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIC = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIC.InitialMailItem(thisMail.RewardInMailList[i]);
                    // A base depth of 5 puts the slot's background at 6 and its frame, caption and
                    // icon at 7 within the popup.
                    mailItemUIC.UpdateDepth(5);

                    MailItemObjectList.Add(itemGameObject);
                }
                else if (currentRewardType == CommonRewardType.Genius
                         || currentRewardType == CommonRewardType.GeniusFrag)
                {
                    GameObject itemGameObject = Instantiate(MailItemG) as GameObject;
                    itemGameObject.transform.parent = this.ItemParent.transform;

                    itemGameObject.transform.localPosition = new Vector3(-196 + 111 * i, -69, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIG = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIG.InitialMailItem(thisMail.RewardInMailList[i]);
                    mailItemUIG.UpdateDepth(5);

                    MailItemObjectList.Add(itemGameObject);
                }

                else if (currentRewardType == CommonRewardType.Equip
                    || currentRewardType == CommonRewardType.Fashion)
                {
                    GameObject itemGameObject = Instantiate(MailItemE) as GameObject;
                    itemGameObject.transform.parent = this.ItemParent.transform;

                    itemGameObject.transform.localPosition = new Vector3(-196 + 111 * i, -69, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIE = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIE.InitialMailItem(thisMail.RewardInMailList[i]);
                    mailItemUIE.UpdateDepth(5);

                    MailItemObjectList.Add(itemGameObject);
                }

                else if (currentRewardType == CommonRewardType.Item)
                {
                    GameObject itemGameObject = Instantiate(MailItemI) as GameObject;
                    itemGameObject.transform.parent = this.ItemParent.transform;

                    itemGameObject.transform.localPosition = new Vector3(-196 + 111 * i, -69, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUII = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUII.InitialMailItem(thisMail.RewardInMailList[i]);
                    mailItemUII.UpdateDepth(5);

                    MailItemObjectList.Add(itemGameObject);
                }

                else if (currentRewardType == CommonRewardType.Pet
                    || currentRewardType == CommonRewardType.PetFrag)
                {
                    GameObject itemGameObject = Instantiate(MailItemP) as GameObject;
                    itemGameObject.transform.parent = this.ItemParent.transform;

                    itemGameObject.transform.localPosition = new Vector3(-196 + 111 * i, -69, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIP = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIP.InitialMailItem(thisMail.RewardInMailList[i]);
                    mailItemUIP.UpdateDepth(5);

                    MailItemObjectList.Add(itemGameObject);
                }
                else if(currentRewardType == CommonRewardType.Jewel)
                {
                    GameObject itemGameObject = Instantiate(MailItemJ) as GameObject;
                    itemGameObject.transform.parent = this.ItemParent.transform;

                    itemGameObject.transform.localPosition = new Vector3(-196 + 111 * i, -69, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIJ = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIJ.InitialMailItem(thisMail.RewardInMailList[i]);
                    mailItemUIJ.UpdateDepth(5);

                    MailItemObjectList.Add(itemGameObject);
                }
            }
        }
	}

}
