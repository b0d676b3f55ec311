/*
 * Defines the drawing pool and pet egg bundles. Each PetDrawingItemInfo wraps a table row and
 * takes its current reward and draw weight from PetDropManager, using the row's RandomEvent. It
 * can also save or restore that rolled state. PetEggInfo is a numbered bundle of rewards stored as
 * a single JSON string in PetEggSaveData.
 */
using System;
using System.Collections.Generic;
using FensaVel;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// 宠物召唤的数据表储存类
    /// </summary>
    [Serializable]
    public class PetDrawingItemData
    {
        /// <summary>
        /// 召唤项ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 这个可能获得的道具所在的随机事件
        /// </summary>
        public int RandomEvent;
    }

    /// <summary>
    /// 宠物召唤的存档数据类
    /// </summary>
    public class PetDrawingSaveData
    {
        /// <summary>
        /// 召唤项ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 召唤出来获得的道具数据
        /// </summary>
        public CommonRewardSaveData rewardData;

        /// <summary>
        /// 没有实施掉落获得，获取数据是没有的，进行召唤后，数据获得随机赋予
        /// </summary>
        public int Weight;
    }

    /// <summary>
    /// 宠物召唤表的实例类
    /// </summary>
    public class PetDrawingItemInfo : RandomObject
    {
        /// <summary>
        /// 召唤出来的奖池
        /// </summary>
        public CommonRewardData Reward;

        /// <summary>
        /// Kept so each reroll can read RandomEvent.
        /// </summary>
        public PetDrawingItemData TheData;

        /// <summary>
        /// Id comes from the row; Reward and Weight stay unset until GetPetDrawingReward or
        /// LoadSaveData runs.
        /// </summary>
        public PetDrawingItemInfo(PetDrawingItemData data)
        {
            Id = data.ID;
            TheData = data;
        }

        /// <summary>
        /// 每次召唤会生成的
        /// </summary>
        public void GetPetDrawingReward()
        {
            // GetRandomDrop logs an error and returns null when RandomEvent matches no drop event;
            // the next line then throws.
            PetDropInfo _info = Singleton<PetDropManager>.Instance.GetRandomDrop(TheData.RandomEvent);
            Reward = _info.TheReward;
            // The drop's DrawingWeight becomes this item's weight in the drawing pool.
            Weight = _info.DrawingWeight;
        }

        /// <summary>
        /// 获得存档数据类
        /// </summary>
        /// <returns></returns>
        public PetDrawingSaveData GetSaveData()
        {
            // ID is left out here; PetDrawingManager fills it from its dictionary key.
            return new PetDrawingSaveData()
            {
                rewardData = Reward.GetSaveData(),
                Weight = Weight
            };
        }

        /// <summary>
        /// 载入存档数据类
        /// </summary>
        /// <param name="data"></param>
        public void LoadSaveData(PetDrawingSaveData data)
        {
            Reward = new CommonRewardData(data.rewardData);
            Weight = data.Weight;
        }
    }
    public class PetEggInfo
    {
        public int ID;

        public List<CommonRewardData> RewardList=new List<CommonRewardData>();

        /// <summary>
        /// RewardList ends up as the caller's own list, not a copy.
        /// </summary>
        public PetEggInfo(List<CommonRewardData>theList, int i)
        {
            RewardList.Clear();
            RewardList=theList;
            ID = i;
        }

        public PetEggInfo(PetEggSaveData data)
        {
            ID = data.ID;
            // RewardSaveKey is JSON for a list of reward save entries, and each is rebuilt into a
            // CommonRewardData in order.
            List<CommonRewardSaveData> tempDataSave = JsonHelper.JsonToClasses<CommonRewardSaveData>(data.RewardSaveKey);
            if (RewardList == null)
                RewardList = new List<CommonRewardData>();
            RewardList.Clear(); ;

            foreach (var item in tempDataSave)
            {

                RewardList.Add(new CommonRewardData(item));
            }
        }

        public PetEggSaveData GetSaveData()
        {
            PetEggSaveData tempData=new PetEggSaveData();
            tempData.ID = ID;
            List<CommonRewardSaveData> tempDataSave = new List<CommonRewardSaveData>();

            foreach (var item in RewardList)
            {
                tempDataSave.Add(item.GetSaveData());
            }

            // The reverse of the loading constructor: rewards are saved one by one and serialized
            // into a single string.
            tempData.RewardSaveKey = JsonHelper.Serialize(tempDataSave);

            return tempData;
        }
    }
    public class PetEggSaveData
    {
        public int ID;
        /// <summary>
        /// 最重要的存储，奖池列表
        /// </summary>
        public string RewardSaveKey;
    }
}
