/*
 * Runs pet drawing and the pet egg and gift queues as a singleton. InitLocalData fills AllItemData
 * from the table. ResetAllItem then rerolls each item's reward and weight, and the load methods
 * restore that rolled state by item ID, so InitLocalData must run before either. Draws pick from
 * all items and grant the rolled rewards. Eggs and gifts are lists of PetEggInfo that grow at the
 * end and are opened from the front. Every change is saved both locally and through
 * ServerDataManager, and each list has a local and a server-JSON loader.
 */
using System;
using System.Collections.Generic;
using FensaVel;
using UnityEngine;
using LitJson;
using XLua;


namespace IxdeZo.Data
{
    /// <summary>
    /// 宠物召唤的管理类
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class PetDrawingManager : Singleton<PetDrawingManager>
    {
        /// <summary>
        /// Keyed by table row ID; saved entries are matched back to items by this key.
        /// </summary>
        public Dictionary<int, PetDrawingItemInfo> AllItemData = new Dictionary<int, PetDrawingItemInfo>();

        public List<PetEggInfo> CurrentPetEggList = new List<PetEggInfo>();

        public  List<PetEggInfo> CurrentPetGiftList = new List<PetEggInfo>();

        /// <summary>
        /// 今天是否需要免费抽
        /// </summary>
        public bool IsDrawingOnceFree
        {
            get
            {
                // True only when today's count is exactly 1, so a count of 0 or 2 gives false;
                // PurchaseOnce adds one to this count.
                return (int)Singleton<DailyDataManager>.Instance.PetDrawingOnceTimes == 1;
            }
        }

        public int PetWashNum
        {
            get
            {
                return Singleton<CommonData>.Instance.PetWashNum;
            }
        }

        /// <summary>
        /// 宠物刷新按钮价格
        /// </summary>
        public int RefreshPrice
        {
            get
            {
                // The diamond price is picked from PetDrawingTimesPriceDic by today's refresh
                // count.
                return Singleton<CommonData>.Instance.GetTimesDiamondPrice(Singleton<CommonData>.Instance.PetDrawingTimesPriceDic, Singleton<DailyDataManager>.Instance.RefreshPetTime_num);
            }
        }

        /// <summary>
        /// 一次宠物召唤的价格
        /// </summary>
        public int PetOncePrice
        {
            get
            {
                return Singleton<CommonData>.Instance.PetOncePrice;
            }
        }

        public int PetTencePrice
        {
            get
            {
                // During the pet activity the price is scaled and truncated: 999 with a discount
                // of 0.85 gives 849.15, cast to 849.
                if (Singleton<EDActivityManager>.Instance.IsInPetActivity)
                    return (int)(Singleton<CommonData>.Instance.PetTencePrice * Singleton<EDActivityManager>.Instance.PetDiscount);
                return Singleton<CommonData>.Instance.PetTencePrice;
            }
        }


        /// <summary>
        /// 新角色的初始数据
        /// </summary>
        public override void InitNewHeroData()
        {
            ResetAllItem();
            CurrentPetGiftList.Clear();
            CurrentPetEggList.Clear();
            // Random.Range with int arguments excludes the upper bound, so tempId is 1 or 2.
            int tempId = UnityEngine.Random.Range(1, 3);
            CommonRewardData data = RewardHelper.GetCommonReward(CommonRewardType.Pet, tempId, 1);
            // The egg ID is the list count, which is 0 here because the list was just cleared.
            PetEggInfo info = new PetEggInfo(new List<CommonRewardData>() { data }, CurrentPetEggList.Count);
            CurrentPetEggList.Add(info);
            SavePetEggData();
        }

        /// <summary>
        /// 重置宠物召唤
        /// </summary>
        public void ResetPetDrawing()
        {
            // Rerolls every item's reward like ResetAllItem, but does not save the result.
            CurrentPetEggList.Clear();
            CurrentPetGiftList.Clear();
            foreach (var item in AllItemData)
            {
                item.Value.GetPetDrawingReward();
            }
        }

        /// <summary>
        /// 初始化的数据读取
        /// </summary>
        public override void InitLocalData()
        {
            foreach (var item in MonoSingleton<LocalData>.Instance.PetDrawingItemDataList)
            {
                // Dictionary.Add throws if an ID repeats or if this runs twice without clearing
                // AllItemData.
                AllItemData.Add(item.ID, new PetDrawingItemInfo(item));
            }
        }

        /// <summary>
        /// 进行一次召唤
        /// </summary>
        /// <returns></returns>
        public PetDrawingItemInfo PurchaseOnce()
        {
            List<PetDrawingItemInfo> randomList = new List<PetDrawingItemInfo>();
            foreach (var item in AllItemData)
            {
                randomList.Add(item.Value);
            }
            // One pick from all items via RandomHelper; each item carries the Weight it got from
            // its last reroll or load.
            PetDrawingItemInfo currentItem = RandomHelper.GetRandomList(randomList, 1)[0];
            //处理获得道具推送消息
            Singleton<ItemManager>.Instance.AddItemByID(22, 1);
            RewardHelper.GetReward(currentItem.Reward);
            RewardHelper.RewardFigureOut("宠物单抽", currentItem.Reward);
          
            // This count feeds IsDrawingOnceFree.
            Singleton<DailyDataManager>.Instance.PetDrawingOnceTimes += 1;
           
            //成就系-召唤神兽次数
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "PurchasePetOnce");
            return currentItem;
        }

        /// <summary>
        /// 进行一次十连召唤
        /// </summary>
        /// <returns></returns>
        public List<PetDrawingItemInfo> PurchaseTence()
        {
            List<PetDrawingItemInfo> px = new List<PetDrawingItemInfo>();
            foreach (var item in AllItemData)
            {
                px.Add(item.Value);
            }
            // Ten picks from the full pool; the returned list is cast to List<PetDrawingItemInfo>.
            List<PetDrawingItemInfo> randomList = (List<PetDrawingItemInfo>)RandomHelper.GetRandomList(px, 10);
            List<CommonRewardData> rewardList = new List<CommonRewardData>();
            randomList.ForEach(t => { rewardList.Add(t.Reward); });
            //处理获得道具推送消息
            Singleton<ItemManager>.Instance.AddItemByID(22, 10);
            // All ten rewards are granted as one batch; the daily count and the PurchasePetOnce
            // event are not touched here.
            RewardHelper.GetReward(rewardList);
            RewardHelper.RewardFigureOut("宠物十连抽", rewardList);
            return randomList;
        }

        /// <summary>
        /// 重置所有物品
        /// </summary>
        public void ResetAllItem()
        {
            foreach (var item in AllItemData)
            {
                item.Value.GetPetDrawingReward();
            }
            // Unlike ResetPetDrawing, the rerolled pool is saved right away.
            SavePetDrawingData();
        }

        /// <summary>
        /// 新增宠物蛋
        /// </summary>
        public void AddPetEgg()
        {
            // Always a Pet reward with ID 1 and count 1, unlike the overload that rolls from a
            // drop event.
            CommonRewardData _data = RewardHelper.GetCommonReward(CommonRewardType.Pet, 1, 1);
            PetEggInfo info = new PetEggInfo(new List<CommonRewardData>() { _data }, CurrentPetEggList.Count);
            CurrentPetEggList.Add(info);
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "AddPetEgg");

            SavePetEggData();
        }

        /// <summary>
        /// 增加宠物蛋
        /// </summary>
        /// <param name="id">事件ID</param>
        public void AddPetEgg(int id)
        {
            // The reward is rolled from the drop event id. An unknown id makes GetRandomDrop
            // return null, and this line throws.
            CommonRewardData data = Singleton<PetDropManager>.Instance.GetRandomDrop(id).TheReward;
            PetEggInfo info = new PetEggInfo(new List<CommonRewardData>() { data }, CurrentPetEggList.Count);
            CurrentPetEggList.Add(info);
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "AddPetEgg");

            SavePetEggData();
        }

        /// <summary>
        /// 消耗出一个宠物蛋
        /// </summary>
        public List<CommonRewardData> UsePetEgg()
        {
            // The oldest egg is opened first, and an empty list throws
            // ArgumentOutOfRangeException. The egg is removed before its rewards are granted, and
            // the list is saved afterwards.
            PetEggInfo data = CurrentPetEggList[0];
            CurrentPetEggList.Remove(data);
            RewardHelper.GetReward(data.RewardList);
            RewardHelper.RewardFigureOut("打开宠物蛋", data.RewardList);
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "UsePetEgg");
            SavePetEggData();
            return data.RewardList;
        }

        /// <summary>
        /// 新增宠物礼包
        /// </summary>
        public void AddPetGift(int id)
        {
            var tempRewardList = new List<CommonRewardData>();
            CommonRewardData info = Singleton<PetDropManager>.Instance.GetRandomDrop(id).TheReward;
            tempRewardList.Add(info);
            PetEggInfo _info = new PetEggInfo(tempRewardList, CurrentPetEggList.Count);
            // Gifts go to their own list and save key, separate from eggs.
            CurrentPetGiftList.Add(_info);
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "AddPetGift");
            SavePetGiftData();
        }

        /// <summary>
        /// 消耗出一个宠物礼包
        /// </summary>
        public List<CommonRewardData> UsePetGift()
        {
            // Same first-in, first-out order and empty-list rule as UsePetEgg.
            PetEggInfo data = CurrentPetGiftList[0];
            CurrentPetGiftList.Remove(data);
            RewardHelper.GetReward(data.RewardList);
            RewardHelper.RewardFigureOut("打开宠物礼包", data.RewardList);
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "UsePetGift");
            SavePetGiftData();
            return data.RewardList;
        }

        public void SavePetDrawingData()
        {
            List<PetDrawingSaveData> theData = new List<PetDrawingSaveData>();
            foreach (var item in AllItemData)
            {
                PetDrawingSaveData data = item.Value.GetSaveData();
                // ID comes from the dictionary key, since PetDrawingItemInfo.GetSaveData leaves it
                // out.
                data.ID = item.Key;
                theData.Add(data);
            }
            // Written under "_PetDrawingData" locally and sent to the server as the same list.
            LocalSaveDataManager.Instance.SaveHeroData("_PetDrawingData", theData);
            Singleton<ServerDataManager>.Instance.SavePetDrawingData(theData);
        }

        /// <summary>
        /// 取得宠物召唤的存档数据
        /// </summary>
        public void LoadPetDrawingData()
        {
            List<PetDrawingSaveData> loadSaveList = LocalSaveDataManager.Instance.LoadHeroDataList<PetDrawingSaveData>("_PetDrawingData");
            if (loadSaveList != null && loadSaveList.Count > 0)
            {
                // Every saved ID must be a key of AllItemData or the indexer throws
                // KeyNotFoundException; items with no saved entry keep their current state.
                loadSaveList.ForEach(t => { AllItemData[t.ID].LoadSaveData(t); });
            }
            else
            {
                // With no saved entries, the pool is rerolled and saved instead.
                ResetAllItem();
            }
        }
        public void LoadPetDrawingDataFromServer(JsonData data)
        {
            JsonData petData = data["petData"] as JsonData;
            // Expects data["petData"]["PetDrawingData"] to hold the list as a JSON string, parsed
            // the same way as the local save.
            List<PetDrawingSaveData> loadSaveList = JsonHelper.JsonToClasses<PetDrawingSaveData>(petData["PetDrawingData"].ToString());
            if (loadSaveList != null && loadSaveList.Count > 0)
            {
                loadSaveList.ForEach(t => { AllItemData[t.ID].LoadSaveData(t); });
            }
            else
            {
                ResetAllItem();
            }
        }

        public void SavePetEggData()
        {
            List<PetEggSaveData> theData = new List<PetEggSaveData>();
            foreach (var item in CurrentPetEggList)
            {
                theData.Add(item.GetSaveData());
            }
            LocalSaveDataManager.Instance.SaveHeroData("_PetEggSaveData", theData);
            Singleton<ServerDataManager>.Instance.SavePetEggData(theData);
        }

        public void LoadPetEggData()
        {
            // Cleared first so loading replaces the eggs; a missing save leaves the list empty,
            // with no starter egg given.
            CurrentPetEggList.Clear();
            List<PetEggSaveData> loadSaveList = LocalSaveDataManager.Instance.LoadHeroDataList<PetEggSaveData>("_PetEggSaveData");
            if (loadSaveList != null)
            {
                foreach (var item in loadSaveList)
                {
                    CurrentPetEggList.Add(new PetEggInfo(item));
                }
            }
        }
        public void LoadPetEggDataFromServer(JsonData data)
        {
            CurrentPetEggList.Clear();
            JsonData petData = data["petData"] as JsonData;
            // Reads data["petData"]["PetEggData"] as a JSON list of egg saves.
            List<PetEggSaveData> loadSaveList = JsonHelper.JsonToClasses<PetEggSaveData>(petData["PetEggData"].ToString());
            if (loadSaveList != null)
            {
                foreach (var item in loadSaveList)
                {
                    CurrentPetEggList.Add(new PetEggInfo(item));
                }
            }
        }

        public void SavePetGiftData()
        {
            List<PetEggSaveData> theData = new List<PetEggSaveData>();
            foreach (var item in CurrentPetGiftList)
            {
                theData.Add(item.GetSaveData());
            }
            // Gifts use the "_PetGiftSaveData" key and PetEggSaveData entries, the same shape as
            // eggs.
            LocalSaveDataManager.Instance.SaveHeroData("_PetGiftSaveData", theData);
            Singleton<ServerDataManager>.Instance.SavePetGiftData(theData);
        }

        public void LoadPetGiftData()
        {
            CurrentPetGiftList.Clear();
            List<PetEggSaveData> loadSaveList = LocalSaveDataManager.Instance.LoadHeroDataList<PetEggSaveData>("_PetGiftSaveData");
            if (loadSaveList != null)
            {
                foreach (var item in loadSaveList)
                {
                    CurrentPetGiftList.Add(new PetEggInfo(item));
                }
            }
        }
        public void LoadPetGiftDataFromServer(JsonData data)
        {
            CurrentPetGiftList.Clear();
           
            JsonData petData = data["petData"] as JsonData;
            // Reads data["petData"]["PetGiftData"]; as with eggs, the list is cleared first and
            // stays empty when nothing is loaded.
            List<PetEggSaveData> loadSaveList = JsonHelper.JsonToClasses<PetEggSaveData>(petData["PetGiftData"].ToString());
            if (loadSaveList != null)
            {
                foreach (var item in loadSaveList)
                {
                    CurrentPetGiftList.Add(new PetEggInfo(item));
                }
            }
        }
        /// <summary>
        /// 测试专用
        /// </summary>
        /// <returns></returns>
        public List<PetDrawingItemInfo> PurchaseTenceTest()
        {
            List<PetDrawingItemInfo> px = new List<PetDrawingItemInfo>();
            foreach (var item in AllItemData)
            {
                px.Add(item.Value);
            }
            // Same ten picks as PurchaseTence, but nothing is granted, no item 22 is added and
            // nothing is saved.
            List<PetDrawingItemInfo> randomList = (List<PetDrawingItemInfo>)RandomHelper.GetRandomList(px, 10);
            List<CommonRewardData> rewardList = new List<CommonRewardData>();
            randomList.ForEach(t => { rewardList.Add(t.Reward); });

            return randomList;
        }
    }
}
