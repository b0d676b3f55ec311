/*
 * Runs the in-app purchase flow for the current hero. StartPurchase builds an order ID, keeps the
 * pending order and product in fields and in PlayerPrefsX, logs the request, and passes the
 * product to the SDK bridge. GetMsgFromSDK receives the SDK's answer and, on completion, asks the
 * server to verify with "buy". The reply comes through OnServerMessage to HandleCardPurchase,
 * which refreshes card and purchase data, receives the diamond mail and counts the purchase. Mail
 * events and HandleMailDealMails complete purchases delivered by mail, using the persisted pending
 * IDs.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Collections;
using UnityEngine;
using FensaVel;

namespace IxdeZo.Data
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class SDKPayMentManager : Singleton<SDKPayMentManager>, IValueChangeEventListener
    {
        public bool IsPurchaseOpen = true;

        //玩家充值数据, key为productID
        public Dictionary<string, PurchaseBaseInfo> AllPurchaseList = new Dictionary<string, PurchaseBaseInfo>();

        /// <summary>
        /// Pending order and product of the purchase in progress; both are cleared once the
        /// purchase is credited.
        /// </summary>
        private string currentOrderId;
        private string currentProductId;

        /// <summary>
        /// True as soon as any product has been bought at least once.
        /// </summary>
        public bool HavePurchase
        {
            get
            {
                foreach (var item in AllPurchaseList.Values)
                {
                    if (item.PurchaseTimes > 0)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Sums price times purchase count over all products. Example: a product priced 6 bought
        /// twice plus one priced 30 bought once gives 42.
        /// </summary>
        public int AccountTotalMoney
        {
            get
            {
                int total = 0;

                foreach (var item in AllPurchaseList)
                {
                    total += item.Value.Price * item.Value.PurchaseTimes;
                }
                return total;
            }
        }

        /// <summary>
        /// Must run before any purchase so "buy" replies and mail events are received.
        /// </summary>
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Register(Singleton<UserDataEventManager>.Instance);
        }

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
            // Credits the pending product, then reports success while currentOrderId still holds
            // the order, and only then clears and persists the pending IDs.
            if(key == "ReceivePurchaseMail")
            {
                if (AllPurchaseList.ContainsKey(currentProductId))
                {
                    AllPurchaseList[currentProductId].PurchaseSuccess();
                    SumUpData();
                }

                currentOrderId = string.Empty;
                currentProductId = string.Empty;
                SaveTempPurchaseData(currentOrderId, currentProductId);
            }

            // newValue carries the compensation ID; the product is found through the matching
            // LocalData.CompensateData entry, and pId stays empty when none matches.
            if(key == "ReceiveCompensateMail")
            {
                string compensateId = newValue.ToString();
                string pId = string.Empty;

                CompensateData data = MonoSingleton<LocalData>.Instance.CompensateData.Find(t => t.CompensateId == compensateId);
                if (data !=null)
                {
                    pId = data.ProductId;
                }

                if (AllPurchaseList.ContainsKey(pId))
                {
                    AllPurchaseList[pId].PurchaseSuccess();
                    SumUpData();
                }
            }
        }

        public void StartPurchase(PurchaseBaseInfo purchase)
        {
            currentOrderId = string.Empty;

            SDKPaymentInfo sdk = new SDKPaymentInfo();
            string orderId = string.Empty;

            // The order ID is the server time as yyyyMMddHHmmss, plus the hero UUID, plus the
            // product ID's text after its last dot, plus the purchase count padded to four digits.
            // Example: product "a.b.gem60" bought 3 times adds "gem60" and "0003".
            orderId += MonoSingleton<ServerManager>.Instance.CurrentServerTime.ToString("yyyyMMddHHmmss");
            orderId += User.Me.CurHero.HeroUUID;
            // With no dot, LastIndexOf returns -1, so the substring is the whole product ID.
            orderId += purchase.ProductID.Substring(purchase.ProductID.LastIndexOf(".") + 1, purchase.ProductID.Length - 1 - purchase.ProductID.LastIndexOf("."));
            orderId += purchase.PurchaseTimes.ToString("0000");

            sdk.ProductID = purchase.ProductID;
            sdk.OrderID = orderId;
            sdk.ProductName = purchase.ProductName;
            sdk.ProductDescribe = purchase.ProductDescribe;
            sdk.Price = purchase.Price;

            currentOrderId = orderId;
            currentProductId = purchase.ProductID;

            // Persisted before the SDK is called so the pending purchase can be restored by
            // LoadTempPurchaseData if the app restarts.
            SaveTempPurchaseData(currentOrderId, currentProductId);
            DataAnalysisManager.SharedInstance.OnChargeRequest(orderId, purchase.ProductID, purchase.Price, "CNY", (int)purchase.RewardDiamond, "AndroidSDK");

            SendMsgToSDK(sdk);
        }

        public void SendMsgToSDK(SDKPaymentInfo payment)
        {
            MonoSingleton<MMSDKBrige>.Instance.Purchase(payment.ProductID, payment.OrderID, payment.ProductName, payment.ProductDescribe, payment.Price);
        }

        /// <summary>
        /// 这个方法是服务端Unity沟通的桥梁。与开启内购之后的回调不一样。
        /// 用来接收SDK回传的指令。
        /// </summary>
        public void GetMsgFromSDK(string json)
        {
            JsonData data = JsonMapper.ToObject(json);
            IDictionary primKey = data as IDictionary;

            //如果dictionary存在isSuccess 是调用发起失败。
            if (primKey.Contains("isSuccess"))
            {
                // Only a false value shows the SDK's "des" text; a true value does nothing
                // further.
                bool isSuccess = bool.Parse(primKey["isSuccess"].ToString());
                if (!isSuccess)  //如果不成功
                {
                    //弹窗显示警告信息。
                    MessageHelper.ShowShortMessage(primKey["des"].ToString());
                }
            }
            else
            {
                GoPurchaseCallBack(primKey["ProductID"].ToString());
            }
        }

        /// <summary>
        /// 这个方法用于SDK回调，用于将支付信息发给服务器，用于做二次校验。
        /// </summary>
        /// <param name="productId"></param>
        public void GoPurchaseCallBack(string productId)
        {
            JsonData valueData = new JsonData();
            valueData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            valueData["ProductId"] = productId;
            MonoSingleton<ServerManager>.Instance.Send("buy", valueData, "buy");
        }

        /// <summary>
        /// The productId must be a key of AllPurchaseList, or the indexer throws
        /// KeyNotFoundException after the mail has already been handled.
        /// </summary>
        public void HandleCardPurchase(JsonData data)
        {
            string productId = data["productId"].ToString();
            Singleton<MonthCardManager>.Instance.HandleLoginOrRefreshEvent(data);
            Singleton<PurchaseManager>.Instance.LoadPurchaseServerData(data);

            int mailId = int.Parse(data["mailId"].ToString());
            int reward = int.Parse(data["diamond"].ToString());
            List<CommonRewardData> rewards = new List<CommonRewardData>();
            // The diamond amount from the reply becomes the only reward in a mail built on the
            // client.
            rewards.Add(new CommonRewardData(CommonRewardType.Diamond, reward));

            MailData m = new MailData();
            m.MailID = mailId;
            m.RewardInMailList = rewards;
            Singleton<MailBoxManager>.Instance.TryReceiveAMail(m);

            AllPurchaseList[productId].PurchaseSuccess();
            SumUpData();

            currentOrderId = string.Empty;
            currentProductId = string.Empty;
        }

        /// <summary>
        /// Must run before the pending IDs are cleared, since analytics is given currentOrderId.
        /// </summary>
        public void SumUpData()
        {
            DataAnalysisManager.SharedInstance.OnChargeSuccess(currentOrderId);

            if (!string.IsNullOrEmpty(currentProductId))
            {
                PurchaseBaseInfo purchase = AllPurchaseList[currentProductId];
            }
        }

        /// <summary>
        /// Restores the pending IDs saved by StartPurchase. If either one is missing, no purchase
        /// is pending; otherwise every unreceived purchase-tagged mail is received.
        /// </summary>
        public void HandleMailDealMails()
        {
            LoadTempPurchaseData();
            if (string.IsNullOrEmpty(currentOrderId) || string.IsNullOrEmpty(currentProductId))
                return;

            // FindAll returns a separate list, so the loop iterates a fixed set of mails.
            List<MailData> tempMaildataList = Singleton<MailBoxManager>.Instance.CurrentMailDataList.FindAll(t => t.mailTag == MailTag.Purchase && !t.IsReceived);

            for (int i = 0; i < tempMaildataList.Count; i++)
            {
                Singleton<MailBoxManager>.Instance.TryReceiveAMail(tempMaildataList[i]);
            }
        }

        /// <summary>
        /// Writes the currentOrderId and currentProductId fields under keys prefixed with the
        /// hero's BaseKey.
        /// </summary>
        public void SaveTempPurchaseData(string tempOrderId, string tempProductId)
        {
            PlayerPrefsX.SetString(User.Me.CurHero.BaseKey + "_CurrentOrderId", currentOrderId);
            PlayerPrefsX.SetString(User.Me.CurHero.BaseKey + "_CurrentProductId", currentProductId);
        }

        public void LoadTempPurchaseData()
        {
            currentOrderId = PlayerPrefsX.GetString(User.Me.CurHero.BaseKey + "_CurrentOrderId",string.Empty);
            currentProductId = PlayerPrefsX.GetString(User.Me.CurHero.BaseKey + "_CurrentProductId",string.Empty);
        }

        private void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "buy")
            {
                HandleCardPurchase(data);
            }
        }
    }

    public class SDKPaymentInfo
    {
        /// <summary>
        /// 订单ID
        /// </summary>
        public string OrderID;
        /// <summary>
        /// 产品标识符
        /// </summary>
        public string ProductID;
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName;
        /// <summary>
        /// 产品描述
        /// </summary>
        public string ProductDescribe;
        /// <summary>
        /// 花费的金额
        /// </summary>
        public int Price;
    }
}
