/*
 * Tracks the player's month-card and ultra-card status and the daily card rewards. The constructor
 * builds both purchase entries and their fixed daily reward lists, then adds both entries to the
 * payment manager's purchase list under their product IDs. Login or refresh data from the account
 * manager overwrites the ownership flags, the claim flags, the purchase counts and the end date.
 * Claiming takes a round trip: a Start...Card method sends a request, and the matching server
 * reply comes back through OnServerMessage to a Get...Reward method. That method grants the list,
 * marks today as claimed and raises a value-change event. Each card's purchase-success callback
 * raises a purchase event named after its card type.
 */
using LitJson;
using UnityEngine;
using System;
using FensaVel;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Singleton. The server-reply and login handlers are attached only in InitEventListener, so
    /// card state does not change from those sources until that method has run.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class MonthCardManager : Singleton<MonthCardManager>
    {

        public bool IsMonthCardUser { get; set; }
        public bool IsUltraCardUser { get; set; }

        /// <summary>
        /// The ultra card takes precedence: with both flags true the result is UltraCard, with only
        /// the month flag it is MonthCard, and with neither it is Normal.
        /// </summary>
        public PrivilegeType CurrentUserType
        {
            get
            {
                if (this.IsUltraCardUser)
                {
                    return PrivilegeType.UltraCard;
                }
                else if (this.IsMonthCardUser)
                {
                    return PrivilegeType.MonthCard;
                }
                else
                {
                    return PrivilegeType.Normal;
                }
            }
        }

        /// <summary>
        /// Becomes true once today's month-card reward has been granted locally. Login data sets
        /// it, and login data carrying needRefreshCommonData true resets it.
        /// </summary>
        public bool HasTodayMonthCardGet;

        public bool HasTodayUltraCardGet;

        /// <summary>
        /// Changed only when login data has an isCardOpen key. On iPhone it takes the server value;
        /// on every other platform it is set to true. If the key is absent it keeps its earlier
        /// value, which is false at start.
        /// </summary>
        public bool IsCardOpen;

        /// <summary>
        /// Keeps its earlier value, which is the DateTime default at start, whenever the server
        /// sends an empty end-date string.
        /// </summary>
        public DateTime MonthCardEndDate;

        public CardPurchaseInfo MonthCardPurchaseInfo;

        public CardPurchaseInfo UltraCardPurchaseInfo;

        /// <summary>
        /// Built once in the constructor and granted as a whole on each successful month-card
        /// claim.
        /// </summary>
        public List<CommonRewardData> MonthCardDailyReawrd = new List<CommonRewardData>();

        public List<CommonRewardData> UltraCardDailyReward = new List<CommonRewardData>();

        /// <summary>
        /// Depends on ItemManager's item table holding key 1 and on SDKPayMentManager being
        /// available, because both are read here while the singleton is created.
        /// </summary>
        public MonthCardManager()
        {
            MonthCardPurchaseInfo = new CardPurchaseInfo();
            MonthCardPurchaseInfo.ProductID = "com.telrefen.cn.pack1";
            MonthCardPurchaseInfo.Price = 30;
            MonthCardPurchaseInfo.RewardDiamond = 300;
            MonthCardPurchaseInfo.PurchaseType = "MonthCard";
            MonthCardPurchaseInfo.ProductName = "月卡";
            MonthCardPurchaseInfo.ProductDescribe = "获得月卡特权及赠品";
            // Passes the purchase entry itself as the new value under the key purchaseMonthCard.
            // PrivilegeManager subscribes to UserDataEventManager's changes and reacts to this
            // key.
            MonthCardPurchaseInfo.PurchaseSuccessCallBack = () =>
                {
                    Singleton<UserDataEventManager>.Instance.OnValueChange(null, MonthCardPurchaseInfo, "purchaseMonthCard");
                };

            UltraCardPurchaseInfo = new CardPurchaseInfo();
            UltraCardPurchaseInfo.ProductID = "com.telrefen.cn.pack2";
            UltraCardPurchaseInfo.Price = 88;
            UltraCardPurchaseInfo.RewardDiamond = 880;
            UltraCardPurchaseInfo.PurchaseType = "UltraCard";
            UltraCardPurchaseInfo.ProductName = "至尊卡";
            UltraCardPurchaseInfo.ProductDescribe = "获得至尊卡特权及赠品";
            UltraCardPurchaseInfo.PurchaseSuccessCallBack = () =>
                {
                    Singleton<UserDataEventManager>.Instance.OnValueChange(null, UltraCardPurchaseInfo, "purchaseUltraCard");
                };

            // Month-card daily reward: 100 diamonds and 500 honour.
            MonthCardDailyReawrd.Add(new CommonRewardData(CommonRewardType.Diamond, 100));
            MonthCardDailyReawrd.Add(new CommonRewardData(CommonRewardType.Honour, 500));

            // The ultra-card daily reward repeats the month-card pair. It then adds 2000 Melten
            // and one unit of item 1.
            UltraCardDailyReward.Add(new CommonRewardData(CommonRewardType.Diamond, 100));
            UltraCardDailyReward.Add(new CommonRewardData(CommonRewardType.Honour, 500));
            UltraCardDailyReward.Add(new CommonRewardData(CommonRewardType.Melten, 2000));

            ItemInfo item = Singleton<ItemManager>.Instance.AllItemDic[1];
            UltraCardDailyReward.Add(new CommonRewardData(CommonRewardType.Item, item, 1));

            // Both entries go into the payment manager's purchase list, keyed by their product
            // IDs.
            Singleton<SDKPayMentManager>.Instance.AllPurchaseList.Add(MonthCardPurchaseInfo.ProductID, MonthCardPurchaseInfo);
            Singleton<SDKPayMentManager>.Instance.AllPurchaseList.Add(UltraCardPurchaseInfo.ProductID, UltraCardPurchaseInfo);
        }

        /// <summary>
        /// Attaches to two inputs: server replies, which carry claim results, and the account
        /// manager's login or refresh data.
        /// </summary>
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += this.OnServerMessage;
            Singleton<AccountManager>.Instance.TimeRelateEvent += this.HandleLoginOrRefreshEvent;
        }

        /// <summary>
        /// Clears ownership only. Claim flags, the end date and IsCardOpen keep their values until
        /// the next login data arrives.
        /// </summary>
        public override void InitNewHeroData()
        {
            this.IsMonthCardUser = false;
            this.IsUltraCardUser = false;
        }


        /// <summary>
        /// Expects a userCardInfo object holding all six card fields. Each value is turned into
        /// text and parsed, so an unparseable value throws FormatException and every field after it
        /// keeps its old value.
        /// </summary>
        public void HandleLoginOrRefreshEvent(LitJson.JsonData data)
        {
            JsonData cardData = data["userCardInfo"];
            this.IsMonthCardUser = bool.Parse(cardData["isMonthCardUser"].ToString());
            this.IsUltraCardUser = bool.Parse(cardData["isUltraCardUser"].ToString());
            this.HasTodayMonthCardGet = bool.Parse(cardData["hasTodayMonthCardGet"].ToString());
            this.HasTodayUltraCardGet = bool.Parse(cardData["hasTodayUltraCardGet"].ToString());

            MonthCardPurchaseInfo.PurchaseTimes = int.Parse(cardData["monthCardPurchaseTime"].ToString());
            UltraCardPurchaseInfo.PurchaseTimes = int.Parse(cardData["ultraCardPurchaseTime"].ToString());
            // isCardOpen is an optional key at the top level of the data, not inside userCardInfo.
            if (((System.Collections.IDictionary)data).Contains("isCardOpen"))
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    this.IsCardOpen = bool.Parse(data["isCardOpen"].ToString());
                }
                else
                {
                    this.IsCardOpen = true;
                }
            }

            // An empty string leaves the end date unchanged. Otherwise DateTime.Parse reads the
            // text using the current culture.
            string endDateString = cardData["monthCardEndDate"].ToString();
            if (!string.IsNullOrEmpty(endDateString))
            {
                this.MonthCardEndDate = DateTime.Parse(cardData["monthCardEndDate"].ToString());
            }

            // This step runs last so that a day rollover overrides the claim flags just read. For
            // example, hasTodayMonthCardGet true together with needRefreshCommonData true ends as
            // false.
            if (((System.Collections.IDictionary)data).Contains("needRefreshCommonData"))
            {
                bool needRefreshDailyReward = (bool)data["needRefreshCommonData"];
                if (needRefreshDailyReward)
                {
                    this.HasTodayMonthCardGet = false;
                    this.HasTodayUltraCardGet = false;
                }
            }
        }

        /// <summary>
        /// 月卡
        /// </summary>
        public void StartPurchaseMonthCard()
        {
            Singleton<SDKPayMentManager>.Instance.StartPurchase(MonthCardPurchaseInfo);
        } 

        /// <summary>
        /// 获取今日奖励钻石
        /// </summary>
        public void StartGetTodayMonthCard()
        {
            // Only sends the request. The reward is granted later, when the receiveMonthCard reply
            // reaches OnServerMessage.
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("receiveMonthCard", requestData, "receiveMonthCard");
        }

        /// <summary>
        /// 获取今日至尊奖励钻石
        /// </summary>
        public void StartGetTodayUltraCard()
        {
            // Only sends the request. The reward arrives with the receiveUltraCard reply.
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("receiveUltraCard", requestData, "receiveUltraCard");
        }

        /// <summary>
        /// Handles the server reply. When isSuccess is true it grants the whole list and passes it
        /// to RewardFigureOut labelled 月卡奖励. It then marks today as claimed, shows the popup and
        /// raises getMonthCard. On failure it shows the server's error text and changes no state.
        /// </summary>
        public void GetTodayMonthCardReward(LitJson.JsonData data)
        {
            bool success = bool.Parse(data["isSuccess"].ToString());
            if (success == true)
            {
                RewardHelper.GetReward(this.MonthCardDailyReawrd);

                RewardHelper.RewardFigureOut("月卡奖励", this.MonthCardDailyReawrd);

                HasTodayMonthCardGet = true;

                RewardHelper.ShowCommonRewardPopup(MonthCardDailyReawrd);
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getMonthCard");
            }
            else
            {
                MessageHelper.ShowShortMessage(data["error"].ToString());
            }
        }

        /// <summary>
        /// Same flow as the month-card handler, but it uses the ultra list, the label 至尊卡奖励, the
        /// ultra claim flag and the getUltraCard event.
        /// </summary>
        public void GetTodayUltraCardReward(LitJson.JsonData data)
        {
            bool success = bool.Parse(data["isSuccess"].ToString());
            if (success == true)
            {
                RewardHelper.GetReward(this.UltraCardDailyReward);

                RewardHelper.RewardFigureOut("至尊卡奖励", this.UltraCardDailyReward);

                HasTodayUltraCardGet = true;

                RewardHelper.ShowCommonRewardPopup(UltraCardDailyReward);
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getUltraCard");
            }
            else
            {
                MessageHelper.ShowShortMessage(data["error"].ToString());
            }
        }

        /// <summary>
        /// 至尊
        /// </summary>
        public void StartPurchaseUltraCard()
        {             
            Singleton<SDKPayMentManager>.Instance.StartPurchase(UltraCardPurchaseInfo);
        } 


        #region httpRes回包
        /// <summary>
        /// Receives every server message and picks out the two claim replies by event name. The two
        /// checks are independent, and any other event name is ignored.
        /// </summary>
        private void OnServerMessage(string eventName,LitJson.JsonData data)
        {
            if(eventName=="receiveMonthCard")
            {
                this.GetTodayMonthCardReward(data);
            }
            if (eventName == "receiveUltraCard")
            {
                this.GetTodayUltraCardReward(data);
            }
        }
        #endregion

    }
}
