/*
 * Shows one row of a mail list, either for a real mail or for a guild boss total-damage reward
 * tier. It fills the row's reward slots from prefabs and shows either a receive button or an
 * already-received mark. Awake looks up the child widgets and hooks both click handlers, so one of
 * the two InitializeMailColumn overloads must run after Awake and before any click. The
 * thisRewardData field records which overload ran. When it is null the row is in mail mode:
 * receiving goes to MailBoxManager, and a click on the row opens the mail popup through
 * MailBoxManager.BeingReadingMail. When it is set the row is in guild mode: the rewards are
 * granted here and the claim flag is saved in GuildDataManager.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class MailColumnUI: MonoBehaviour, IValueChangeEventListener
    {
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            // Subscribes by building a new delegate over UIResponceOnValueChange. UnRegister can
            // remove it with a fresh delegate, because delegates over the same method and target
            // compare equal.
            valueChangeEvent.ValueChangeEvent += new ValueChangeDelete(UIResponceOnValueChange);
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete(UIResponceOnValueChange);
        }

        /// <summary>
        /// Empty handler, so value-change events delivered after the Register call in Awake leave
        /// the row untouched. This includes the refreshGuildLoot change this row raises itself.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
        }

        public GameObject MailItemC;
        public GameObject MailItemE;
        public GameObject MailItemG;
        public GameObject MailItemI;
        public GameObject MailItemP;
        public GameObject MailItemJ;

        private GameObject TitleLabel;
        private GameObject DateLabel;
        private GameObject AlreadyRec;
        private GameObject RecieveButton;
        private GameObject ItemBar;
        private GameObject ReadMailButton;

        /// <summary>
        /// Set only by the guild-reward overload. Both click handlers test it for null to tell mail
        /// mode from guild mode.
        /// </summary>
        private GuildBossTotalDamageRewardData thisRewardData;

        /// <summary>
        /// Mail shown in mail mode. It starts as a fresh MailData rather than null, so the receive
        /// handler always has an object to pass on.
        /// </summary>
        private MailData thisMailData = new MailData();

        /// <summary>
        /// Slot objects created by the latest InitializeMailColumn call. Each call destroys the
        /// listed objects before building new slots.
        /// </summary>
        private List<GameObject> MailItemObjectList = new List<GameObject>();

        /// <summary>
        /// Rewards of the guild tier. The guild overload builds this list, and OnRecieveButtonClick
        /// hands it unchanged to every RewardHelper call.
        /// </summary>
        private List<CommonRewardData> guildBossRewardDataList = new List<CommonRewardData>();
        // Use this for initialization
        void Awake()
        {
            // Each named child must exist somewhere below this object, since .gameObject is read
            // straight off the lookup result.
            TitleLabel = this.gameObject.FindDeepChild("TitleLabel").gameObject;
            DateLabel = this.gameObject.FindDeepChild("DateLabel").gameObject;

            AlreadyRec = this.gameObject.FindDeepChild("AlreadyRec").gameObject;
            RecieveButton = this.gameObject.FindDeepChild("RecieveButton").gameObject;

            ItemBar = this.gameObject.FindDeepChild("ItemBar").gameObject;

            // The row object itself serves as the read button, so a click on the row opens the
            // mail.
            ReadMailButton = this.gameObject;

            Register(UserDataEventManager.Instance);


            // UIEventListener.Get attaches or reuses a listener on the object. Assigning onClick
            // replaces any earlier handler rather than adding another.
            UIEventListener.Get(RecieveButton).onClick = OnRecieveButtonClick;
            UIEventListener.Get(ReadMailButton).onClick = OnReadMailButtonClick;
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// In mail mode, this hands the mail to MailBoxManager.TryReceiveAMail. In guild mode, it
        /// shows the reward popup, grants the rewards and reports them. It then marks the tier
        /// claimed and saves, and only after that raises refreshGuildLoot, so anything reacting to
        /// the event finds the tier already claimed.
        /// </summary>
        private void OnRecieveButtonClick(GameObject button)
        {
            if (thisRewardData == null)
            {
                MailBoxManager.Instance.TryReceiveAMail(thisMailData);
            }
            else
            {
                RewardHelper.ShowCommonRewardPopup(guildBossRewardDataList, 0f, 0f);
                RewardHelper.GetReward(guildBossRewardDataList);
                RewardHelper.RewardFigureOut("领取奖励", guildBossRewardDataList);

                // Tier IDs are used 1-based here: the claim flag of tier ID 3 is at index 2 of
                // BossTotalDamagePrizeRecordList. The guild overload reads the same slot.
                GuildDataManager.Instance.BossTotalDamagePrizeRecordList[thisRewardData.ID - 1] = true;
                GuildDataManager.Instance.SaveGuildBossRewardData();

                // Raises a change under key refreshGuildLoot, passing 1 as both the old and the
                // new value.
                UserDataEventManager.Instance.OnValueChange(1, 1, "refreshGuildLoot");
            }



        }

        /// <summary>
        /// Only mail mode reacts. OpenMailUI.OnWindowOpen reads MailBoxManager.BeingReadingMail,
        /// which is why it is set before OpenWindow is called.
        /// </summary>
        private void OnReadMailButtonClick(GameObject button)
        {
            if (thisRewardData == null)
            {
                MailBoxManager.Instance.BeingReadingMail = thisMailData;
                MMUIManager.Instance.OpenWindow("OpenMailPopup");
            }

        }

        /// <summary>
        /// Rebuilds the row for a mail. It removes the old slots, then instantiates one slot per
        /// reward under ItemBar. It then shows either the received mark or the receive button and
        /// writes the title and send time. thisRewardData is left as it was.
        /// </summary>
        public void InitializeMailColumn(MailData thisMail)
        {
            for(int i = 0; i < MailItemObjectList.Count;i ++)
            {
                Destroy(MailItemObjectList[i]);
            }


            thisMailData = thisMail;

            // Slot x comes from the reward's index i: x = -219 + 110 * i, so i = 0, 1, 2 land at
            // -219, -109 and 1. A reward whose type matches no branch gets no slot, but i still
            // advances, so its place in the bar stays empty.
            for(int i =0;i< thisMail.RewardInMailList.Count;i ++)
            {
                CommonRewardType currentRewardType = thisMail.RewardInMailList[i].RewardType;
                if (currentRewardType == CommonRewardType.Gold
                    || currentRewardType == CommonRewardType.Diamond
                    || currentRewardType == CommonRewardType.Melten
                    || currentRewardType == CommonRewardType.Honour
                    || currentRewardType == CommonRewardType.GuildGold)
                {
                    // Assigning transform.parent keeps the world position. That is why
                    // localPosition and localScale are set right after, to place the slot inside
                    // ItemBar.
                    GameObject itemGameObject = Instantiate(MailItemC) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIC = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIC.InitialMailItem(thisMail.RewardInMailList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }
                else if (currentRewardType == CommonRewardType.Genius
                    || currentRewardType == CommonRewardType.GeniusFrag)
                {
                    GameObject itemGameObject = Instantiate(MailItemG) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIG = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIG.InitialMailItem(thisMail.RewardInMailList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }

                else if (currentRewardType == CommonRewardType.Equip
                          || currentRewardType == CommonRewardType.Fashion
                          || currentRewardType == CommonRewardType.FashionReward)
                {
                    GameObject itemGameObject = Instantiate(MailItemE) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIE = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIE.InitialMailItem(thisMail.RewardInMailList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }

                else if (currentRewardType == CommonRewardType.Item)
                {
                    GameObject itemGameObject = Instantiate(MailItemI) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUII = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUII.InitialMailItem(thisMail.RewardInMailList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }

                else if (currentRewardType == CommonRewardType.Pet
                    || currentRewardType == CommonRewardType.PetFrag)
                {
                    GameObject itemGameObject = Instantiate(MailItemP) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIP = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIP.InitialMailItem(thisMail.RewardInMailList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }
                else if(currentRewardType == CommonRewardType.Jewel)
                {
                    GameObject itemGameObject = Instantiate(MailItemJ) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIJ = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIJ.InitialMailItem(thisMail.RewardInMailList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }
            }


            // Both markers are hidden first, so exactly one of them ends up visible whichever
            // branch runs.
            RecieveButton.SetActive(false);
            AlreadyRec.SetActive(false);

            if(thisMail.IsReceived)
            {
                AlreadyRec.SetActive(true);
            }
            else
            {
                RecieveButton.SetActive(true);
            }

            TitleLabel.GetComponent<UILabel>().text = thisMail.MailTitle;
            DateLabel.GetComponent<UILabel>().text = thisMail.SendTime;

        }

        /// <summary>
        /// Rebuilds the row for a guild boss total-damage tier. Up to three prizes become
        /// CommonRewardData and are laid out the same way as mail rewards. The claim state comes
        /// from GuildDataManager. Setting thisRewardData switches both click handlers to guild
        /// mode.
        /// </summary>
        public void InitializeMailColumn(GuildBossTotalDamageRewardData data)
        {
            for (int i = 0; i < MailItemObjectList.Count; i++)
            {
                Destroy(MailItemObjectList[i]);
            }


            thisRewardData = data;

            List<CommonRewardData> tempGuildBossRewardDataList = new List<CommonRewardData>();
            // A prize whose value is 0 is skipped, so the list holds zero to three rewards. With
            // values 500, 0 and 2, two rewards result, placed at x -219 and -109.
            if(data.PrizeValue1 != 0)
            {
                // PrizeType1 must be exactly the name of a CommonRewardType member. Otherwise
                // Enum.Parse throws before any slot is built.
                CommonRewardData prizeD = new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType),data.PrizeType1), data.PrizeID1, data.PrizeValue1);
                tempGuildBossRewardDataList.Add(prizeD); 
            }

            if (data.PrizeValue2 != 0)
            {
                CommonRewardData prizeD = new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.PrizeType2), data.PrizeID2, data.PrizeValue2);
                tempGuildBossRewardDataList.Add(prizeD);
            }
            if (data.PrizeValue3 != 0)
            {
                CommonRewardData prizeD = new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.PrizeType3), data.PrizeID3, data.PrizeValue3);
                tempGuildBossRewardDataList.Add(prizeD);
            }

            // Kept for OnRecieveButtonClick, which grants exactly this list when the tier is
            // claimed.
            guildBossRewardDataList = tempGuildBossRewardDataList;
            // Uses the same type-to-prefab mapping and the same slot spacing as the mail overload.
            for (int i =0;i< tempGuildBossRewardDataList.Count;i ++)
            {

                CommonRewardType currentRewardType = tempGuildBossRewardDataList[i].RewardType;
                if (currentRewardType == CommonRewardType.Gold
                    || currentRewardType == CommonRewardType.Diamond
                    || currentRewardType == CommonRewardType.Melten
                    || currentRewardType == CommonRewardType.Honour
                    || currentRewardType == CommonRewardType.GuildGold)
                {
                    GameObject itemGameObject = Instantiate(MailItemC) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIC = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIC.InitialMailItem(tempGuildBossRewardDataList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }
                else if (currentRewardType == CommonRewardType.Genius
                    || currentRewardType == CommonRewardType.GeniusFrag)
                {
                    GameObject itemGameObject = Instantiate(MailItemG) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIG = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIG.InitialMailItem(tempGuildBossRewardDataList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }

                else if (currentRewardType == CommonRewardType.Equip
                          || currentRewardType == CommonRewardType.Fashion
                          || currentRewardType == CommonRewardType.FashionReward)
                {
                    GameObject itemGameObject = Instantiate(MailItemE) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIE = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIE.InitialMailItem(tempGuildBossRewardDataList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }

                else if (currentRewardType == CommonRewardType.Item)
                {
                    GameObject itemGameObject = Instantiate(MailItemI) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUII = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUII.InitialMailItem(tempGuildBossRewardDataList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }

                else if (currentRewardType == CommonRewardType.Pet
                    || currentRewardType == CommonRewardType.PetFrag)
                {
                    GameObject itemGameObject = Instantiate(MailItemP) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIP = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIP.InitialMailItem(tempGuildBossRewardDataList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }
                else if (currentRewardType == CommonRewardType.Jewel)
                {
                    GameObject itemGameObject = Instantiate(MailItemJ) as GameObject;
                    itemGameObject.transform.parent = this.ItemBar.transform;

                    itemGameObject.transform.localPosition = new Vector3(-219 + 110 * i, -9, 0);
                    itemGameObject.transform.localScale = new Vector3(1, 1, 1);

                    MailItemUI mailItemUIJ = itemGameObject.GetComponent<MailItemUI>();
                    mailItemUIJ.InitialMailItem(tempGuildBossRewardDataList[i]);

                    MailItemObjectList.Add(itemGameObject);
                }

            }


            RecieveButton.SetActive(false);
            AlreadyRec.SetActive(false);

            // Indexes with ID - 1 like the claim handler, so data.ID must be at least 1 and no
            // more than the list's count.
            if (GuildDataManager.Instance.BossTotalDamagePrizeRecordList[data.ID - 1])
            {
                AlreadyRec.SetActive(true);
            }
            else
            {
                RecieveButton.SetActive(true);
            }

            // The title shows the damage threshold, recentred at (0, 67), and the date label is
            // hidden.
            TitleLabel.GetComponent<UILabel>().text = "累计伤害达到: " + data.DamageValue.ToString();
            TitleLabel.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
            TitleLabel.transform.localPosition = new Vector3(0, 67, 0);
            DateLabel.SetActive(false);
        }
    }
}
