/*
 * A daily task counts progress from data-change events. When claimed, it adds its liveness to the
 * manager's total, which in turn advances the chest tasks. The config constructor parses the row's
 * enum names and splits DataString into listening keys. The save constructor restores progress and
 * the received flag and copies everything else from the template with the same ID in
 * AllDailyTaskInfo. Saves carry only ID, progress and the received flag, and the icon name follows
 * the first reward's type.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace IxdeZo.Data
{
    public class DailyTaskInfo : BaseTaskInfo
    {
        public DailyTaskInfo(DailyTaskData data)
        {
            this.ID = data.ID;
            this.TaskName = data.TaskName;
            this.TaskDescribe = data.TaskDescribe;
            TargetValue = data.TargetValue;
            LivenessNum = data.Liveness;

            // Unlike chest rows, the reward also uses RewardID; further config rows with this ID
            // are appended to the list by the manager.
            CommonRewardData temReward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum);
            List<CommonRewardData> reward = new List<CommonRewardData>();
            reward.Add(temReward);
            RewardList = reward;

            // Enum.Parse is case-sensitive here and throws ArgumentException when the name is not
            // a member of the target enum.
            this.TaskDataType = (DataSource)Enum.Parse(typeof(DataSource), data.TaskDataType);
            this.DataString = data.DataString;
            this.TheDataGetType = (DataGetType)Enum.Parse(typeof(DataGetType), data.DataGetType);

            this.TaskJumpKey = data.TaskJumpKey;

            // DataString doubles as the key list, so a row with "a,b" listens to the keys "a" and
            // "b".
            GetdataKeystring(data.DataString);
        }

        public DailyTaskInfo(DailyTaskSaveData data)
        {
            // The matching template must already be in AllDailyTaskInfo, so InitLocalData has to
            // have run before saves are loaded.
            DailyTaskInfo curTask = EDTaskManager.Instance.AllDailyTaskInfo.Find(t => t.ID == data.ID);
            CurrentValue = data.CurerntValue;
            this.isReceived = data.IsReceived;
            this.ID = curTask.ID;
            this.TaskName = curTask.TaskName;
            this.TaskDescribe = curTask.TaskDescribe;
            this.TargetValue = curTask.TargetValue;
            this.LivenessNum = curTask.LivenessNum;
            // The reward list is shared by reference with the template, not duplicated.
            this.RewardList = curTask.RewardList;
            this.TaskDataType = curTask.TaskDataType;
            this.DataString = curTask.DataString;
            this.TheDataGetType = curTask.TheDataGetType;
            this.TaskJumpKey = curTask.TaskJumpKey;
            // This instance has its own dataKeyArray from the field initializer, so the keys are
            // rebuilt from DataString instead of being shared with the template.
            GetdataKeystring(DataString);
        }

        public override String TaskSource
        {
            get
            {
                return "日常任务";
            }
        }

        public override string TaskIconString
        {
            get
            {
                return GetIconString();
            }
        }

        public ObscuredInt LivenessNum
        {
            get;
            private set;
        }

        /// <summary>
        /// After the base steps it raises the manager's liveness, whose setter pushes the new total
        /// to every chest. Example: a total of 40 plus LivenessNum 20 gives 60, which completes a
        /// chest whose TargetValue is 60.
        /// </summary>
        public override void FinishTask()
        {
            foreach (CommonRewardData rd in RewardList)
            {
                RewardHelper.GetReward(rd);
            }
            isReceived = true;
            RewardHelper.RewardFigureOut("完成" + TaskSource, RewardList);
            RewardHelper.ShowCommonRewardPopup(RewardList);
            EDTaskManager.Instance.TotalLiveness += LivenessNum;
        }

        public DailyTaskSaveData GetDailyTaskSaveData()
        {
            DailyTaskSaveData saveData = new DailyTaskSaveData();
            saveData.ID = this.ID;
            // ObscuredInt is converted to a plain int for the serializable record.
            saveData.CurerntValue = this.CurrentValue;
            saveData.IsReceived = this.IsReceived;
            return saveData;
        }

        public DailyTaskInfo GetCopy()
        {
            // Shallow copy: RewardList and dataKeyArray stay shared with the template.
            return this.MemberwiseClone() as DailyTaskInfo;
        }

        private string GetIconString()
        {
            // Only the first reward picks the icon; both constructors leave at least one reward in
            // the list, and unlisted reward types give an empty name.
            switch (RewardList[0].RewardType)
            {
                case CommonRewardType.Honour:
                    return "rw_2";
                case CommonRewardType.Diamond:
                    return "rw_1";
                case CommonRewardType.Gold:
                    return "rw_3";
                case CommonRewardType.Item:
                    return "rw_4";
                default:
                    return string.Empty;
            }
        }
    }

    [Serializable]
    public class DailyTaskData
    {
        public int ID;
        public string TaskName;
        public string TaskDescribe;
        public int TargetValue;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
        public int Liveness;
        public string TaskDataType;
        public string DataString;
        public string DataGetType;
        public string TaskJumpKey;
    }

    [Serializable]
    public class DailyTaskSaveData
    {
        public int ID;
        public int CurerntValue;
        public bool IsReceived;
    }
}
