/*
 * Holds the player's VIP level and spending amount, plus three tables built from local config:
 * level data by ID, description lines for levels 0 to 15, and reward bundles grouped by VIP ID.
 * Level and money are set from a privilegeInfo block found either in a buy reply or in login and
 * refresh data. Login data and the four purchase-related value-change keys pass the current level
 * to every bundle's RefreshData. Claiming a bundle marks it finished and then saves the state of
 * all bundles, both locally and to the server. Load and LoadFromServer write saved state back into
 * bundles, which must already exist.
 */
using LitJson;
using UnityEngine;
using IxdeZo.Data;
using System;
using FensaVel;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// Singleton. InitLocalData must fill the tables before Privilege, ReceiveReward, Load or
    /// LoadFromServer index into them.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PrivilegeManager : Singleton<PrivilegeManager>
    {
        /// <summary>
        /// 用户特权
        /// </summary>
        public ObscuredInt UserPrivilege;

        /// <summary>
        /// 消息盒子中会收到解锁vip所需的钱财数
        /// </summary>
        public ObscuredInt currentMoney;

        /// <summary>
        /// Multiplies the stored amount by ten. For example, a server UserMoney of 65 reads here as
        /// 650, while currentMoney still holds 65.
        /// </summary>
        public ObscuredInt CurrentMoney
        {
            get
            {
                // 服务器发送的钱是服务器钱的1/10
                return currentMoney * 10;
            }
        }


        /// <summary>
        /// 特权数据列表
        /// </summary>
        public Dictionary<int, PrivilegeDataInfo> PrivilegeDic = new Dictionary<int, PrivilegeDataInfo>();

        /// <summary>
        /// 特权内容列表
        /// </summary>
        public Dictionary<int, List<string>> PrivilegeDescribeDic = new Dictionary<int, List<string>>();


        /// <summary>
        /// 所有特权等级的奖励列表
        /// </summary>
        public Dictionary<int, PrivilegeRewardInfo> PrivilegeRewardDic = new Dictionary<int, PrivilegeRewardInfo>();

        /// <summary>
        /// Looks up the data for the current level. It throws KeyNotFoundException if no entry has
        /// that ID, for instance before InitLocalData has run.
        /// </summary>
        public PrivilegeDataInfo Privilege
        {
            get
            {  
                return PrivilegeDic[UserPrivilege];
            }
        }


        /// <summary>
        /// Subscribes to a value-change source. UnRegister needs the same source object to remove
        /// the handler.
        /// </summary>
        public void Register(IValueChangeEvent valuechange)
        {
            valuechange.ValueChangeEvent += this.UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valuechange)
        {
            valuechange.ValueChangeEvent -= this.UIResponceOnValueChange;
        }


        /// <summary>
        /// Old and new values are ignored, and only the key matters. For example, purchaseMonthCard
        /// from the month-card success callback makes every bundle refresh against the current
        /// level.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (key == "PurchaseSuccesss" ||
                key == "purchaseDiamond" ||
                key == "purchaseMonthCard" ||
                key == "purchaseUltraCard")
            {
                foreach (KeyValuePair<int, PrivilegeRewardInfo> valuePair in PrivilegeRewardDic)
                {
                    valuePair.Value.RefreshData(UserPrivilege);
                }
            }
        }

 
        /// <summary>
        /// Rebuilds all three tables from LocalData, clearing each one first so repeated calls
        /// start fresh. A duplicate ID in PrivilegeDataList makes Add throw ArgumentException.
        /// </summary>
        public override void InitLocalData()
        {
            #region 特权内容
            PrivilegeDic.Clear();
            foreach (PrivilegeDataInfo privilegeData in MonoSingleton<LocalData>.Instance.PrivilegeDataList)
            {
                PrivilegeDic.Add(privilegeData.ID, privilegeData);
            }
            #endregion

            #region 特权描述
            // One list per level, 0 to 15. Each config row adds its label for a level only when
            // that cell is non-empty, so a level's lines follow row order and blank cells are
            // skipped.
            PrivilegeDescribeDic.Clear();
            List<string> vip0ShowList = new List<string>();
            List<string> vip1ShowList = new List<string>();
            List<string> vip2ShowList = new List<string>();
            List<string> vip3ShowList = new List<string>();
            List<string> vip4ShowList = new List<string>();
            List<string> vip5ShowList = new List<string>();
            List<string> vip6ShowList = new List<string>();
            List<string> vip7ShowList = new List<string>();
            List<string> vip8ShowList = new List<string>();
            List<string> vip9ShowList = new List<string>();
            List<string> vip10ShowList = new List<string>();
            List<string> vip11ShowList = new List<string>();
            List<string> vip12ShowList = new List<string>();
            List<string> vip13ShowList = new List<string>();
            List<string> vip14ShowList = new List<string>();
            List<string> vip15ShowList = new List<string>();

            foreach (VIPDescribeLabel vipLabel in MonoSingleton<LocalData>.Instance.VIPLabels)
            {
                if (!string.IsNullOrEmpty(vipLabel.VIP0Label))
                {
                    vip0ShowList.Add(vipLabel.VIP0Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP1Label))
                {
                    vip1ShowList.Add(vipLabel.VIP1Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP2Label))
                {
                    vip2ShowList.Add(vipLabel.VIP2Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP3Label))
                {
                    vip3ShowList.Add(vipLabel.VIP3Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP4Label))
                {
                    vip4ShowList.Add(vipLabel.VIP4Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP5Label))
                {
                    vip5ShowList.Add(vipLabel.VIP5Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP6Label))
                {
                    vip6ShowList.Add(vipLabel.VIP6Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP7Label))
                {
                    vip7ShowList.Add(vipLabel.VIP7Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP8Label))
                {
                    vip8ShowList.Add(vipLabel.VIP8Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP9Label))
                {
                    vip9ShowList.Add(vipLabel.VIP9Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP10Label))
                {
                    vip10ShowList.Add(vipLabel.VIP10Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP11Label))
                {
                    vip11ShowList.Add(vipLabel.VIP11Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP12Label))
                {
                    vip12ShowList.Add(vipLabel.VIP12Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP13Label))
                {
                    vip13ShowList.Add(vipLabel.VIP13Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP14Label))
                {
                    vip14ShowList.Add(vipLabel.VIP14Label);
                }
                if (!string.IsNullOrEmpty(vipLabel.VIP15Label))
                {
                    vip15ShowList.Add(vipLabel.VIP15Label);
                }
            }

            // Keys are fixed at 0 to 15, so every level has a list, possibly empty, even when no
            // row has text for it.
            PrivilegeDescribeDic.Add(0, vip0ShowList);
            PrivilegeDescribeDic.Add(1, vip1ShowList);
            PrivilegeDescribeDic.Add(2, vip2ShowList);
            PrivilegeDescribeDic.Add(3, vip3ShowList);
            PrivilegeDescribeDic.Add(4, vip4ShowList);
            PrivilegeDescribeDic.Add(5, vip5ShowList);
            PrivilegeDescribeDic.Add(6, vip6ShowList);
            PrivilegeDescribeDic.Add(7, vip7ShowList);
            PrivilegeDescribeDic.Add(8, vip8ShowList);
            PrivilegeDescribeDic.Add(9, vip9ShowList);
            PrivilegeDescribeDic.Add(10, vip10ShowList);
            PrivilegeDescribeDic.Add(11, vip11ShowList);
            PrivilegeDescribeDic.Add(12, vip12ShowList);
            PrivilegeDescribeDic.Add(13, vip13ShowList);
            PrivilegeDescribeDic.Add(14, vip14ShowList);
            PrivilegeDescribeDic.Add(15, vip15ShowList);
            #endregion

            #region 特权奖励
            // Rows that share a VIPID are merged into one bundle in config order: the first row
            // creates the bundle and later rows append to its RewardList. For example, two rows
            // with VIPID 3 and then one with VIPID 5 give two bundles, holding two rewards and one
            // reward.
            PrivilegeRewardDic.Clear();

            foreach (VIPRewardData vipRewardData in MonoSingleton<LocalData>.Instance.VIPRewardList)
            {
                if (PrivilegeRewardDic.ContainsKey(vipRewardData.VIPID))
                {
                    // Enum.Parse is case-sensitive here. It throws ArgumentException when
                    // RewardType names no CommonRewardType member.
                    CommonRewardType rewardType =
                        (CommonRewardType)Enum.Parse(typeof(CommonRewardType), vipRewardData.RewardType);

                    PrivilegeRewardDic[vipRewardData.VIPID].RewardList.Add(RewardHelper.GetCommonReward(rewardType, vipRewardData.RewardID, vipRewardData.RewardNum));
                }
                else
                {
                    CommonRewardType rewardType =
                        (CommonRewardType)Enum.Parse(typeof(CommonRewardType), vipRewardData.RewardType);

                    PrivilegeRewardInfo privilegeInfo 
                        = new PrivilegeRewardInfo(
                        new List<CommonRewardData> { RewardHelper.GetCommonReward(rewardType, vipRewardData.RewardID, vipRewardData.RewardNum) }
                        , vipRewardData.VIPID, vipRewardData.VIPID);

                    PrivilegeRewardDic.Add(vipRewardData.VIPID, privilegeInfo);
                }
            }

            #endregion
        }

        /// <summary>
        /// Attaches three inputs: server replies, login and refresh data, and
        /// UserDataEventManager's value changes.
        /// </summary>
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Singleton<AccountManager>.Instance.TimeRelateEvent += this.HandleLoginOrRefresh;
            Register(Singleton<UserDataEventManager>.Instance);
        }

        /// <summary>
        /// Rebuilds only the reward bundles from config, using the same merge rules as
        /// InitLocalData. Saved claim state is dropped. Level, money and the other two tables are
        /// left as they are.
        /// </summary>
        public override void InitNewHeroData()
        {
            PrivilegeRewardDic.Clear();
            foreach (VIPRewardData vipRewardData in MonoSingleton<LocalData>.Instance.VIPRewardList)
            {
                if (PrivilegeRewardDic.ContainsKey(vipRewardData.VIPID))
                {
                    CommonRewardType rewardType =
                        (CommonRewardType)Enum.Parse(typeof(CommonRewardType), vipRewardData.RewardType);

                    PrivilegeRewardDic[vipRewardData.VIPID].RewardList.Add(RewardHelper.GetCommonReward(rewardType, vipRewardData.RewardID, vipRewardData.RewardNum));
                }
                else
                {
                    CommonRewardType rewardType =
                        (CommonRewardType)Enum.Parse(typeof(CommonRewardType), vipRewardData.RewardType);

                    PrivilegeRewardInfo privilegeInfo 
                        = new PrivilegeRewardInfo(
                        new List<CommonRewardData> { RewardHelper.GetCommonReward(rewardType, vipRewardData.RewardID, vipRewardData.RewardNum) }
                        , vipRewardData.VIPID, vipRewardData.VIPID);

                    PrivilegeRewardDic.Add(vipRewardData.VIPID, privilegeInfo);
                }
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a level that has no reward rows. FinishTask runs before
        /// Save so that the saved records include this claim.
        /// </summary>
        public void ReceiveReward(int vip)
        {
            // 领取之后。完成一次
            PrivilegeRewardDic[vip].FinishTask();

            // 本地保存
            Save();
        }

        /// <summary>
        /// Only buy replies that carry privilegeInfo change level and money. Bundles are not
        /// refreshed here; that happens on the next purchase-key change or the next login data.
        /// </summary>
        public void OnServerMessage(string eName, LitJson.JsonData data)
        {                   
            if (eName == "buy" && ((System.Collections.IDictionary)data).Contains("privilegeInfo"))
            {
                var json = data["privilegeInfo"];

                // Both values are parsed from their text form. UserMoney is stored unscaled and
                // reads ten times larger through CurrentMoney.
                this.UserPrivilege = int.Parse(json["UserPrivilege"].ToString());
                this.currentMoney = int.Parse(json["UserMoney"].ToString());
            }
        }

        /// <summary>
        /// The first pass refreshes bundles against the level held before this message. If
        /// privilegeInfo is present, level and money are replaced and a second pass runs with the
        /// new level; without it, only the first pass happens.
        /// </summary>
        public void HandleLoginOrRefresh(JsonData data)
        {
            foreach (KeyValuePair<int, PrivilegeRewardInfo> valuePair in PrivilegeRewardDic)
            {
                valuePair.Value.RefreshData(UserPrivilege);
            }

            if (((System.Collections.IDictionary)data).Contains("privilegeInfo"))
            {
                var json = data["privilegeInfo"];

                this.UserPrivilege = int.Parse(json["UserPrivilege"].ToString());
                this.currentMoney = int.Parse(json["UserMoney"].ToString());

                foreach (KeyValuePair<int, PrivilegeRewardInfo> valuePair in PrivilegeRewardDic)
                {
                    valuePair.Value.RefreshData(UserPrivilege);
                }
            }
        }


        /// <summary>
        /// Collects one save record per bundle in dictionary order and writes them under the hero
        /// key _PrivilegeData. It then sends the same list to the server.
        /// </summary>
        public void Save()
        {
            List<PrivilegeRewardSaveData> saveDatas = new List<PrivilegeRewardSaveData>();

            foreach (KeyValuePair<int, PrivilegeRewardInfo> valuePair in PrivilegeRewardDic)
            {
                saveDatas.Add(valuePair.Value.GetSaveData());
            }

            LocalSaveDataManager.Instance.SaveHeroData("_PrivilegeData", saveDatas);

            // 做一次网络通讯
            ServerDataManager.Instance.SavePrivilegeData(saveDatas);
        }

        /// <summary>
        /// A null result leaves every bundle untouched. Each saved VIPID must already exist in
        /// PrivilegeRewardDic, or the indexer throws KeyNotFoundException, so the bundles have to
        /// be built first.
        /// </summary>
        public void Load()
        {
            List<PrivilegeRewardSaveData> saveDatas = LocalSaveDataManager.Instance.LoadHeroDataList<PrivilegeRewardSaveData>("_PrivilegeData");

            if (saveDatas != null)
            {
                foreach (PrivilegeRewardSaveData saveData in saveDatas)
                {
                    PrivilegeRewardDic[saveData.VIPID].RefreshRewardData(saveData);
                }
            }
        }

		/// <summary>
		/// Expects data.privilegeRewardData.PrivilegeRewardData, which is turned into text and
		/// converted by JsonHelper into save records. Each record is applied to the bundle with its
		/// VIPID, and that bundle must exist.
		/// </summary>
		public void LoadFromServer(JsonData data)
		{
			var rewardJson = data["privilegeRewardData"];
			List<PrivilegeRewardSaveData> saveDatas = JsonHelper.JsonToClasses<PrivilegeRewardSaveData>(rewardJson["PrivilegeRewardData"].ToString());
			foreach (PrivilegeRewardSaveData saveData in saveDatas)
			{
				PrivilegeRewardDic[saveData.VIPID].RefreshRewardData(saveData);
			}
		}

    }

    /// <summary>
    /// Limits and bonuses for one level, read from config and keyed by ID in PrivilegeDic.
    /// </summary>
    [Serializable]
    public class PrivilegeDataInfo
    {
        public int ID;
        // 达到目标钻石数
        public int TargetDiamond;
        // 离线收益加成
        public float OffLineProfit;
        // 一键祭祀次数
        public int FastFightTime;
        // 采购金币每日次数
        public int PurchaseGoldTime;
        // 快速挑战每日购买次数(主线关卡)
        public int StageRushBuyTime;
        // 快速挑战每日购买次数(铸魂殿)
        public int DungeonStageRushBuyTime;
        // 1抽pvp执行次数
        public int PvpBuyTime;
        // 每日刷新次数
        public int BlackStoreRefreshTime;
        // 修建次数
        public int BuildTime;
        // 采购金币加成
        public float PurchaseGoldProfit;
        public int GuildStoreRefreshTime;
        public int DiamondPlateTime;
    }

    /// <summary>
    /// One config row with an optional text cell for each level from 0 to 15. InitLocalData splits
    /// these rows into per-level lists.
    /// </summary>
    [Serializable]
    public class VIPDescribeLabel
    {
        public string VIP0Label;
        public string VIP1Label;
        public string VIP2Label;
        public string VIP3Label;
        public string VIP4Label;
        public string VIP5Label;
        public string VIP6Label;
        public string VIP7Label;
        public string VIP8Label;
        public string VIP9Label;
        public string VIP10Label;
        public string VIP11Label;
        public string VIP12Label;
        public string VIP13Label;
        public string VIP14Label;
        public string VIP15Label;
    }

    /// <summary>
    /// One reward row. Rows sharing a VIPID form that level's bundle, and RewardType must match a
    /// CommonRewardType name exactly.
    /// </summary>
    [Serializable]
    public class VIPRewardData
    {
        public int VIPID;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
    }
}
