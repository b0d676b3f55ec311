/*
 * Keeps the player's mailbox in step with the server and pays out mail rewards on the client.
 * MailData holds one mail. MailBoxManager sends requests through ServerManager.Send, and the
 * replies come back in OnServerMessage, which picks a branch by command name. The mail list is
 * rebuilt from JSON either on a getMailList reply or on AccountManager's TimeRelateEvent. Rewards
 * are only granted locally after the server answers a receive request with success.
 * InitEventListener must run before any of these replies can be handled.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XLua;
using IxdeZo.Data;

namespace IxdeZo.Data
{
    /// <summary>
    /// The mail information.
    /// </summary>
    public class MailData
    {
        public int					MailID;
        public string	            MailTitle;
        public string               MailText;
        public string               SenderName;
        public string               SendTime;
        /// <summary>
        /// Purchase and Compensate mails are left out of the batch receive path and have to be
        /// received one at a time.
        /// </summary>
        public MailTag				mailTag;
        /// <summary>
        /// Filled from the server's IsReceived field, and set to true locally after a successful
        /// receive reply.
        /// </summary>
        public bool					IsReceived;


        /// <summary>
        /// Initialize assigns the caller's list reference rather than a copy, so the list passed in
        /// becomes this mail's list.
        /// </summary>
        public List<CommonRewardData> RewardInMailList = new List<CommonRewardData>();

        public void Initialize(int MailID, string title, string text,string name, string time, List<CommonRewardData> itemList, MailTag mailTag)
        {
            this.MailID = MailID;
            MailTitle = title;
            MailText = text;
            SenderName = name;
            SendTime = time;
            RewardInMailList = itemList;
            this.mailTag = mailTag;
        }
    }

    /// <summary>
    /// Mail Box that the Player own.
    /// </summary>
    [LuaCallCSharp(GenFlag.No), Hotfix(HotfixFlag.Stateless)]
    public class MailBoxManager : Singleton<MailBoxManager>
    {

        /// <summary>
        /// Mails waiting for the server reply, in the order the requests were sent.
        /// </summary>
        Queue<MailData> WaitingMailQueue = new Queue<MailData>();

        public MailData BeingReadingMail;

        /// <summary>
        /// Cleared and refilled by both list loaders, and replaced with a new instance by
        /// ResetMailBoxData.
        /// </summary>
        public List<MailData> CurrentMailDataList = new List<MailData>();

        /// <summary>
        /// Set to true whenever a loaded list has at least one mail, even if all of them are
        /// already received, and on a successful newMail push.
        /// </summary>
        public bool IsNewMailInBox = false; 
	    #region get data from server


        List<MailData> WaitingMailList = new List<MailData>();
        public MailBoxManager()
        {
            InitClassData();
        }

        public override void InitClassData()
        {
            
        }

        /// <summary>
        /// The reply is handled by the getMailList branch of OnServerMessage.
        /// </summary>
        public void AskForServerData()
        {
            JsonData sendData = new JsonData();
            sendData["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send(ServerCmd.getMailList, sendData, ServerCmd.getMailList);

        }

        /// <summary>
        /// The mail is queued before the send so the reply handler can dequeue it; replies are
        /// matched to mails purely by send order.
        /// </summary>
        void AskServerToReceiveAMail(MailData thisMail)
        {
            JsonData sendData = new JsonData();
            sendData["mailId"] =  thisMail.MailID.ToString();
            WaitingMailQueue.Enqueue(thisMail);
            MonoSingleton<ServerManager>.Instance.Send(ServerCmd.receiveMailReward, sendData, ServerCmd.receiveMailReward);
        }

        
        /// <summary>
        /// On success the reply leads to ReceiveAllMails, which applies the batch locally.
        /// </summary>
        void AskServerToReceiveAllMail()
        {
            JsonData sendData = new JsonData();
            sendData["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send(ServerCmd.batchReceive, sendData, ServerCmd.batchReceive);
        }

        /// <summary>
        /// Rebuilds the list from the getMailList payload and always raises RecieveAMail. With zero
        /// entries, the flag is reset and ZeroMail is raised as well.
        /// </summary>
        void DealJsonMailList(JsonData dataList)
        {
            CurrentMailDataList.Clear();
            for (int i = 0; i < dataList.Count; i++)
            {
                DealJsonArray(dataList[i]);
            }
            Singleton<UserDataEventManager>.Instance.OnValueChange(1,1, UserDataEv.RecieveAMail);
            IsNewMailInBox = true;
            if (dataList.Count == 0)
            {
                IsNewMailInBox = false;
                Singleton<UserDataEventManager>.Instance.OnValueChange(1,1, UserDataEv.ZeroMail);
            }
        }

        /// <summary>
        /// Turns one JSON mail entry into a MailData and appends it to CurrentMailDataList.
        /// Enum.Parse throws on an unknown type or tag name, and int.Parse and bool.Parse throw on
        /// malformed text.
        /// </summary>
        void DealJsonArray(JsonData data)
        {
            List<CommonRewardData> thisRewardInMailList = new List<CommonRewardData>();

            JsonData rewardInMailList = data["RewardInMailList"];
            for (int j = 0; j < rewardInMailList.Count; j++)
            {
                JsonData rewardDataOnServer = rewardInMailList[j];
                string tempRewardType = rewardDataOnServer["Type"].ToString();
                // The server's "Honor" spelling is mapped to "Honour" before Enum.Parse, which
                // needs the enum name exactly.
                if (tempRewardType == "Honor")
                {
                    tempRewardType = "Honour";
                }
                // Value is parsed as a float and later cast to int, which truncates: "12.7"
                // becomes 12.
                float value = float.Parse(rewardDataOnServer["Value"].ToString());
                int id = 0;
                // The ID field is optional; rewards without one use id 0.
                if (((IDictionary)rewardDataOnServer).Contains("ID"))
                {
                    id = int.Parse(rewardDataOnServer["ID"].ToString());
                }
                if (tempRewardType == "Honor")
                {
                    tempRewardType = "Honour";
                }
                CommonRewardData tempReward =  RewardHelper.GetCommonReward(  (CommonRewardType)System.Enum.Parse(typeof(CommonRewardType), tempRewardType),id, (int)(value));
                thisRewardInMailList.Add(tempReward);
            }
            int mailID = int.Parse(data["MailId"].ToString());
            string mailTitle = data["MailTitle"].ToString();
            string mailText = data["MailText"].ToString();
            string senderName = data["SenderName"].ToString();
            string sendTime = data["SendTime"].ToString();
            bool isReceived = bool.Parse(data["IsReceived"].ToString());
            MailTag tag = (MailTag)System.Enum.Parse(typeof(MailTag), data["Tag"].ToString());

            MailData tempMail = new MailData();
            tempMail.Initialize(mailID, mailTitle, mailText, senderName, sendTime,thisRewardInMailList,tag);
            // IsReceived is set separately because Initialize does not take it.
            tempMail.IsReceived = isReceived;

            CurrentMailDataList.Add(tempMail);
        }

        #endregion

        #region event listener
        /// <summary>
        /// Inits the event listener.
        /// </summary>
        public override void InitEventListener()
        {
            // Each call adds another handler, so calling this twice would make every message be
            // handled twice.
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;

            Singleton<AccountManager>.Instance.TimeRelateEvent += DealInitMailList;
        }

        void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == ServerCmd.getMailList)
            {
                if ((bool)data["isSuccess"])
                {
                    DealJsonMailList(data["emailData"]);
                }
            }

            if (eventName == ServerCmd.receiveMailReward)
            {
                // The queue is dequeued before isSuccess is checked, so a failed reply still uses
                // up its entry and later replies stay matched to the right mails.
                MailData waitingMail = WaitingMailQueue.Count > 0 ? WaitingMailQueue.Dequeue() : null;
                if ((bool)data["isSuccess"] && waitingMail != null)
                {
                    ReceiveAMail(waitingMail);
                }
            }

            if (eventName == ServerCmd.batchReceive)
            {
                if ((bool)data["isSuccess"])
                {
                    ReceiveAllMails();
                }
            }

            // A new-mail push only sets the flag and refreshes logic data; it does not fetch the
            // list.
            if(eventName == ServerCmd.newMail )
            {
                if((bool)data["isSuccess"])
                {
                     IsNewMailInBox = true;
                     NewLogicManager.Instance.UpdateMailLogicData();
                }
            }
        }
        #endregion

        public void RefreshMailBoxDataList()
        {

        }

        public void TryReceiveAMail(MailData thisMail)
        {
            AskServerToReceiveAMail(thisMail);
        }
        
        /// <summary>
        /// Shows the reward popup, grants the rewards and records them, then marks the mail
        /// received and raises events. Compensate mails also pass their body text along with their
        /// event. It does not check IsReceived itself.
        /// </summary>
        public void ReceiveAMail(MailData thisMail)
        {
            RewardHelper.ShowCommonRewardPopup(thisMail.RewardInMailList);
            RewardHelper.GetReward(thisMail.RewardInMailList);

            RewardHelper.RewardFigureOut("领取邮件", thisMail.RewardInMailList);

            thisMail.IsReceived = true;
            Singleton<UserDataEventManager>.Instance.OnValueChange(1,1, UserDataEv.RecieveAMail);

            if (thisMail.mailTag == MailTag.Purchase)
            {
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, UserDataEv.ReceivePurchaseMail);
            }
            if (thisMail.mailTag == MailTag.Compensate)
            {
                string text = thisMail.MailText;
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, text, UserDataEv.ReceiveCompensateMail);
            }
        }

        /// <summary>
        /// Scans for any unreceived Purchase or Compensate mail and, if one is found, shows a
        /// notice. The batch request is sent either way.
        /// </summary>
        public void TryReceiveAllMails ()
        {
            bool hasCompensateMail = false;
            foreach (MailData thisMail in CurrentMailDataList)
            {
                if (thisMail.mailTag == MailTag.Purchase || thisMail.mailTag == MailTag.Compensate)
                {
                    if (!thisMail.IsReceived)
                    {
                        hasCompensateMail = true;
                        break;
                    }
                }
            }
            if (hasCompensateMail)
            {
                MessageHelper.ShowShortMessage("补偿或购买邮件请手动领取！");
            }
            AskServerToReceiveAllMail();
        }
        public void TryReceiveSomeMails(List<MailData> list)
        {
            WaitingMailList = list;
        }


        /// <summary>
        /// Applies a successful batch receive locally. Every mail that is neither Purchase nor
        /// Compensate is marked received, and rewards are granted only for those not yet received.
        /// The rewards are merged into one popup: two unreceived mails with 2 and 1 rewards give a
        /// popup with 3 entries. If nothing was granted, neither the popup nor the event is shown.
        /// </summary>
        public void ReceiveAllMails ()
        {
            List<CommonRewardData> passData = new List<CommonRewardData>();
           List<MailData> aList = CurrentMailDataList.FindAll(t => t.mailTag!=MailTag.Purchase && t.mailTag!=MailTag.Compensate);
            foreach (MailData thisMail in aList)
            {
                if (!thisMail.IsReceived)
                {
                    RewardHelper.GetReward(thisMail.RewardInMailList);
                    RewardHelper.RewardFigureOut("领取邮件", thisMail.RewardInMailList);
                    foreach (CommonRewardData reward in thisMail.RewardInMailList)
                    {
                        passData.Add(reward);
                    }
                }
                thisMail.IsReceived = true;
            }
            if (passData.Count > 0)
            {
                RewardHelper.ShowCommonRewardPopup(passData);
                Singleton<UserDataEventManager>.Instance.OnValueChange(1,1, UserDataEv.RecieveAMail);
            }
        }


        /// <summary>
        /// Does the same rebuild as DealJsonMailList, but reads emailData from the time-related
        /// event payload itself and does not check isSuccess.
        /// </summary>
        void DealInitMailList(JsonData data)
        {
            JsonData dataList = data["emailData"];
            CurrentMailDataList.Clear();

            for (int i = 0; i < dataList.Count; i++)
            {
                DealJsonArray(dataList[i]);
            }
            Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, UserDataEv.RecieveAMail);
            IsNewMailInBox = true;

            if (dataList.Count == 0)
            {
                IsNewMailInBox = false;
                Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, UserDataEv.ZeroMail);
            }
        }

        /// <summary>
        /// Replaces the list instead of clearing it, so any reference held to the old list keeps
        /// the old mails.
        /// </summary>
        public void ResetMailBoxData()
        {
            CurrentMailDataList = new List<MailData>();
            IsNewMailInBox = false;
        }


        /// <summary>
        /// A linear scan that returns the first mail with this ID, or null if there is none.
        /// </summary>
        public MailData GetMailDataByID(int ID)
        {
            foreach (MailData mail in CurrentMailDataList)
            {
                if (mail.MailID == ID)
                {
                    return mail;
                }
            }
            return null;
        }
    }
}
