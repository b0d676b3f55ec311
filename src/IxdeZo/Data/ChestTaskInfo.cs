/*
 * Chest tasks progress by accumulated liveness: the manager pushes its liveness total into each
 * chest through RefreshData(int), and a chest counts as completed once that total reaches
 * TargetValue. One constructor builds a template from a config row. The other rebuilds a player's
 * chest from a save record, taking the target and rewards from the template with the same ID in
 * AllChestTaskInfo, so templates must be loaded first. Only ID and the received flag are saved,
 * because progress comes back from the recomputed liveness.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace IxdeZo.Data
{
    public class ChestTaskInfo : BaseTaskInfo
    {
        public ChestTaskInfo(ChestTaskData data)
        {
            this.ID = data.ID;
            this.TargetValue = data.TargetValue;
            List<CommonRewardData> reward = new List<CommonRewardData>();
            // Enum.Parse throws ArgumentException when RewardType names no CommonRewardType
            // member; the manager appends further rows with the same ID to this list.
            CommonRewardData temReward = new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardNum);
            reward.Add(temReward);
            RewardList = reward;
        }

        public ChestTaskInfo(ChestTaskSaveData ctData)
        {
            // The template with this ID must exist: its target is copied and its reward list is
            // taken over by reference.
            ChestTaskInfo curTask = EDTaskManager.Instance.AllChestTaskInfo.Find(t => t.ID == ctData.ID);
            this.ID = ctData.ID;
            this.TargetValue = curTask.TargetValue;
            this.RewardList = curTask.RewardList;

            // CurrentValue stays 0 here until the manager's TotalLiveness setter pushes the
            // current total.
            this.isReceived = ctData.IsReceived;
        }

        public override string TaskSource
        {
            get
            {
                return "日常任务宝箱";
            }
        }

        public override void RefreshData(int value)
        {
            CurrentValue = (ObscuredInt)value;
        }

        public ChestTaskSaveData GetChestSaveData()
        {
            ChestTaskSaveData saveData = new ChestTaskSaveData();
            saveData.ID = this.ID;
            saveData.IsReceived = this.IsReceived;
            return saveData;
        }

        public ChestTaskInfo GetCopy()
        {
            // MemberwiseClone is shallow, so the copy shares RewardList and dataKeyArray with the
            // template it came from.
            return this.MemberwiseClone() as ChestTaskInfo;
        }
    }

    [Serializable]
    public class ChestTaskData
    {
        public int ID;
        public int TargetValue;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
    }

    [Serializable]
    public class ChestTaskSaveData
    {
        public int ID;
        public bool IsReceived;
    }
}
