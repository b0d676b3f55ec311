/*
 * Keeps the list of stage chests the hero holds and moves each chest between a live form, with
 * reward objects, and a save form, whose reward list is one JSON string. Getting or opening a
 * chest changes the list, then writes the whole list to the local hero save and to the server,
 * then raises a UserDataEventManager event. Both load paths clear the list first and rebuild every
 * chest from its save record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using UnityEngine;
using XLua;
using FensaVel;

namespace IxdeZo.Data
{
    #region  存档/读档数据结构
    /// <summary>
    /// 存档数据用的关卡宝箱信息
    /// </summary>
    public class EDStageChestInfoSaveData
    {
        public int ID;
        /// <summary>
        /// The chest's rewards as a JSON array, written by GetSaveData with JsonHelper.Serialize
        /// and read back by JsonHelper.JsonToClasses in the loading constructor.
        /// </summary>
        public string ChestListSaveKey;
    }
    
    /// <summary>
    /// Runtime chest: an ID plus the rewards it grants when opened.
    /// </summary>
    public class EDStageChestInfo
    {
        public int ID;

        /// <summary>
        /// Set only by the constructors; outside code can change the list's contents but cannot
        /// replace the list.
        /// </summary>
        public List<CommonRewardData> RewardList {
            get ;
            private set;
        }

        /// <summary>
        /// 是不是boss宝箱
        /// </summary>
        public bool IsBoss
        {
            // A chest counts as a boss chest purely by reward count: four or more rewards give
            // true, three give false.
            get { return RewardList.Count > 3; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public EDStageChestInfo(int id, List<CommonRewardData> rewardList)
        {
            ID = id;
            // The caller's list is stored by reference, so later changes to that list show up in
            // this chest.
            RewardList = rewardList;
        }

        /// <summary>
        /// Rebuilds a chest from a save record by parsing the JSON reward array and wrapping each
        /// entry in a CommonRewardData.
        /// </summary>
        public EDStageChestInfo(EDStageChestInfoSaveData data)
        {
            ID = data.ID;

            List<CommonRewardSaveData> chestListData =
                JsonHelper.JsonToClasses<CommonRewardSaveData>(data.ChestListSaveKey);
            if (RewardList == null)
                RewardList = new List<CommonRewardData>();
            RewardList.Clear();
            foreach (CommonRewardSaveData chestRewardSaveData in chestListData)
            {
                RewardList.Add(new CommonRewardData(chestRewardSaveData));
            }
        }

        /// <summary>
        /// 获取当前数据的存档数据
        /// </summary>
        public EDStageChestInfoSaveData GetSaveData()
        {
            // Inverse of the loading constructor: each reward is turned into its save form and the
            // list is serialized into one string.
            EDStageChestInfoSaveData saveData = new EDStageChestInfoSaveData();
            saveData.ID = ID;

            List<CommonRewardSaveData> chestListData = new List<CommonRewardSaveData>();
            foreach (var chestReward in RewardList)
            {
                chestListData.Add(chestReward.GetSaveData());
            }
            saveData.ChestListSaveKey = JsonHelper.Serialize(chestListData);

            return saveData;
        }

    }


    #endregion

    [LuaCallCSharp, Hotfix(HotfixFlag.Stateless)]
    public class EDStageChestManager : Singleton<EDStageChestManager>
    {
        #region 宝箱调用接口

        /// <summary>
        /// 持有的宝箱信息
        /// </summary>
        public List<EDStageChestInfo> CurrentStageChestInfo = new List<EDStageChestInfo>();

        /// <summary>
        /// 初始化玩家数据
        /// </summary>
        public override void InitNewHeroData()
        {
            // Starts a new hero with no chests; nothing is saved here.
            CurrentStageChestInfo.Clear();
        }

        /// <summary>
        /// 使用关卡宝箱
        /// </summary>
        public void UseStageChest(EDStageChestInfo chest)
        {
            // Rewards are granted and reported before the list changes, so a chest that is not in
            // the list still grants its rewards and still triggers a save.
            RewardHelper.GetReward(chest.RewardList);
            RewardHelper.RewardFigureOut("关卡宝箱", chest.RewardList);
            if (CurrentStageChestInfo.Contains(chest))
            {
                CurrentStageChestInfo.Remove(chest);
            }
            // Saved after removal, so the stored list no longer holds the opened chest.
            SaveStageChestData();
            UserDataEventManager.Instance.OnValueChange(null, null, "UseStageChest");
        }

        /// <summary>
        /// 获取一个关卡宝箱
        /// </summary>
        public void GetStageChest(List<CommonRewardData> rewardList)
        {
            // The ID is one more than the current count: with two chests held, the new one gets ID
            // 3.
            EDStageChestInfo newInfo = new EDStageChestInfo(CurrentStageChestInfo.Count + 1, rewardList);
            CurrentStageChestInfo.Add(newInfo);
            SaveStageChestData();
            UserDataEventManager.Instance.OnValueChange(null, null, "GetNewStageChest");
        }
        #endregion

        #region 存/档读档
        /// <summary>
        /// 存档
        /// </summary>
        public void SaveStageChestData()
        {
            List<EDStageChestInfoSaveData> saveDataList = new List<EDStageChestInfoSaveData>();
            foreach (EDStageChestInfo info in CurrentStageChestInfo)
            {
                saveDataList.Add(info.GetSaveData());
            }

            // Stores the full list under this key; LoadStageChestData reads the same key.
            LocalSaveDataManager.Instance.SaveHeroData("_EDStageChestData", saveDataList);

            ServerDataManager.Instance.SaveStageChestData(saveDataList);
        }

        /// <summary>
        /// 读档
        /// </summary>
        public void LoadStageChestData()
        {
            // Clearing first makes a load replace the list rather than append to it.
            CurrentStageChestInfo.Clear();
            List<EDStageChestInfoSaveData> saveDataList = LocalSaveDataManager.Instance.LoadHeroDataList<EDStageChestInfoSaveData>("_EDStageChestData");
            // No local record leaves the list empty.
            if (saveDataList != null)
            {
                foreach (EDStageChestInfoSaveData data in saveDataList)
                {
                    CurrentStageChestInfo.Add(new EDStageChestInfo(data));
                }
            }
        }

        /// <summary>
        /// 从云端读档
        /// </summary>
        public void LoadStageChestDataFromServer(JsonData data)
        {
            CurrentStageChestInfo.Clear();
            // The server payload nests the chest list as JSON text under edStageChestData, then
            // EDStageChestData.
            JsonData jsonDataSign = data["edStageChestData"];
            string jsonList = jsonDataSign["EDStageChestData"].ToString();
            List<EDStageChestInfoSaveData> saveDataList = JsonHelper.JsonToClasses<EDStageChestInfoSaveData>(jsonList);
            if (saveDataList != null)
            {
                foreach (EDStageChestInfoSaveData data1 in saveDataList)
                {
                    CurrentStageChestInfo.Add(new EDStageChestInfo(data1));
                }
            }
        }
        #endregion
    }

}
