/*
 * Manages the growth fund, which is a purchase flag plus a dictionary of level-target reward
 * entries keyed by ID and built from LocalData rows. Buying needs privilege level 2 and a passing
 * diamond cost check. A purchase then raises a "PurchaseDevelopFund" change, and that key, like
 * "LevelUp", makes UIResponceOnValueChange set every entry's progress to the hero's level once
 * InitEventListener has subscribed. Save writes the flag and the per-entry save data under two
 * local keys and sends the same objects to the server. Load and LoadFromServer apply saved data
 * only to entries that already exist, so InitLocalData must run before them.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using LitJson;
using FensaVel;
using FensaVel.UI;
using XLua;

namespace IxdeZo.Data
{
    [Hotfix]
    [LuaCallCSharp]
    public class DevelopFundManager : Singleton<DevelopFundManager>, IValueChangeEventListener
    {
        public Dictionary<int, DevelopFundInfo> AllDevelopFundInfo = new Dictionary<int, DevelopFundInfo>();

        /// <summary>
        /// Registers a fund entry under "btn_fund" in EDActivityManager's AllActivityDic.
        /// Dictionary.Add throws on a duplicate key, so this name must differ from the
        /// "btn_firstBuy" and "btn_sevenDay" entries that manager adds itself. Later,
        /// GetKeyFromServer updates this same object in place when the server sends "btn_fund".
        /// </summary>
        public DevelopFundManager()
        {
            var temp = new DevelopFundActivityInfo();
            temp.ButtonName = "btn_fund";
            Singleton<EDActivityManager>.Instance.AllActivityDic.Add(temp.ButtonName, temp);
        }

        #region 监听事件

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
            // Level-ups and purchases both re-sync progress to the current hero level. Events with
            // any other key are ignored.
            if (key == "LevelUp" || key == "PurchaseDevelopFund")
            {
                SetFundValue(User.Me.CurHero.CurLevel);
            }
        }

        #endregion

        public int FundPrice
        {
            get { return Singleton<CommonData>.Instance.DevelopFundPrice; }
        }

        public bool IsFundPurchase { get; private set; }

        public bool IsFundAvailable
        {
            get
            {
                // The result is true only when the fund is bought and at least one entry is
                // completed but not received. An empty dictionary gives false.
                if (!IsFundPurchase) return false;

                foreach (var info in AllDevelopFundInfo)
                {
                    if (info.Value.IsCompleted && !info.Value.IsReceived) return true;
                }

                return false;
            }
        }

        public void PurchaseFund()
        {
            // Below privilege 2 nothing is charged. Instead a confirmation popup opens, and its
            // yes-action opens EDPurchasePopup.
            if (Singleton<PrivilegeManager>.Instance.UserPrivilege < 2)
            {
                Action action = () =>
                {
                    Singleton<MMUIManager>.Instance.OpenWindow("EDPurchasePopup");
                };
                var content = "VIP2才可购买，是否前往充值？";
                Singleton<MMUIManager>.Instance.OpenWindow("NormalMessagePopup",
                    MMUIHelper.Hash("content", content, "action_yes", action));
                return;
            }
            // Only when IsCostAvailable returns true does the purchase take effect: the flag is
            // set, the change event is raised and the data is saved. If it returns false, the
            // state stays unchanged.
            if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, FundPrice, "成长基金"))
            {
                IsFundPurchase = true;
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "PurchaseDevelopFund");
                MessageHelper.ShowShortMessage("购买成功！");
                Save();
            }
        }

        public override void InitNewHeroData()
        {
            // Rebuilds the entries first, then clears the flag, so a new hero starts with fresh,
            // unbought fund data.
            InitLocalData();
            IsFundPurchase = false;
        }

        public override void InitLocalData()
        {
            // The dictionary is cleared before rebuilding, so calling this again does not
            // duplicate rewards.
            AllDevelopFundInfo.Clear();
            MonoSingleton<LocalData>.Instance.DevelopFundList.ForEach(t =>
            {
                AddDataToDic(t, AllDevelopFundInfo);
            });
        }

        public override void InitEventListener()
        {
            Register(Singleton<UserDataEventManager>.Instance);
        }

        #region 初始化数据

        private void AddDataToDic(EDActivityData data, Dictionary<int, DevelopFundInfo> theDic)
        {
            // Rows that share an ID merge into one entry. The first row creates the
            // DevelopFundInfo, and each later row only appends its reward. Enum.Parse throws if
            // RewardType is not a CommonRewardType name.
            if (theDic.ContainsKey(data.ID))
            {
                theDic[data.ID].RewardList.Add(new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum));
            }
            else
            {
                theDic.Add(data.ID, new DevelopFundInfo(data));
            }
        }

        public void SetFundValue(int level)
        {
            foreach (var info in AllDevelopFundInfo)
            {
                info.Value.CurrentValue = level;
            }
        }

        #endregion

        #region 读取与保存

        public void Save()
        {
            // The purchase flag goes under "CommonFundData" and the per-entry list under
            // "CommonFundDataList". Both objects are then handed to ServerDataManager.
            var commonSave = new FundSaveClass();
            commonSave.IsFundPurchase = IsFundPurchase;
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("CommonFundData", commonSave);

            var dataList = new List<EDActivitySaveData>();
            foreach (var keyValue in AllDevelopFundInfo)
            {
                dataList.Add(keyValue.Value.GetSaveData());
            }
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("CommonFundDataList", dataList);

            Singleton<ServerDataManager>.Instance.SaveDevelopFundData(commonSave, dataList);
        }

        public void Load()
        {
            var commonSave = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroData<FundSaveClass>("CommonFundData");
            // A missing common save leaves IsFundPurchase as it was.
            if (commonSave != null)
            {
                IsFundPurchase = commonSave.IsFundPurchase;
            }

            var saveDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EDActivitySaveData>("CommonFundDataList");
            if (saveDataList != null)
            {
                saveDataList.ForEach(t =>
                {
                    // Each saved ID must already be a key in AllDevelopFundInfo, otherwise the
                    // indexer throws KeyNotFoundException.
                    AllDevelopFundInfo[t.ID].RefreshActivity(t);
                });
            }
        }

        public void LoadFromServer(JsonData json)
        {
            // Without a "developFund" key nothing changes. When the key is present, both
            // "CommonFundData" and "CommonFundDataList" must exist in it.
            var fundData = ((IDictionary)json).Contains("developFund") ? json["developFund"] : null;
            if (fundData != null)
            {
                var commonSave = JsonHelper.Deserialize<FundSaveClass>(fundData["CommonFundData"].ToString());
                if (commonSave != null)
                {
                    IsFundPurchase = commonSave.IsFundPurchase;
                }
                var saveDataList = JsonHelper.JsonToClasses<EDActivitySaveData>(fundData["CommonFundDataList"].ToString());
                if (saveDataList != null)
                {
                    saveDataList.ForEach(t =>
                    {
                        AllDevelopFundInfo[t.ID].RefreshActivity(t);
                    });
                }
            }
        }

        #endregion
    }
}
