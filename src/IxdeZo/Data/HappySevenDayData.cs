/*
 * Defines the seven-day task data. HappySevenData is a table row with three fixed reward slots,
 * which HappySevenActivityInfo turns into a task entry with parsed enums and a three-item reward
 * list. Progress updates arrive through GetData, which delegates to TaskDataHelper and flags
 * EDTaskManager. Saving keeps only the Id and received flag, which RefreshData restores.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using FensaVel;

namespace IxdeZo.Data
{
    [Serializable]
    public class HappySevenData
    {
        public int Id;

        public string TaskName;

        public string TaskDescribe;

        public int OpenDay;

        public string RewardType1;
        public int RewardId1;
        public int RewardNum1;

        public string RewardType2;
        public int RewardId2;
        public int RewardNum2;

        public string RewardType3;
        public int RewardId3;
        public int RewardNum3;

        public int TargetValue;

        public string TaskTypeKey;

        public int Para2;

        public string DataString;

        public string DataGetType;
    }

    public class HappySevenSaveData
    {
        public int Id;

        public bool IsReceived;
    }

    public class HappySevenActivityInfo : BaseTaskInfo
    {
        public int OpenDay;

        public HappySevenActivityInfo(HappySevenData data)
        {
            ID = data.Id;
            TaskName = data.TaskName;
            TaskDescribe = data.TaskDescribe;
            OpenDay = data.OpenDay;
            TargetValue = data.TargetValue;
            Para2 = data.Para2;
            // The assignment inside the argument sets DataString and then passes the same value to
            // GetdataKeystring.
            GetdataKeystring(DataString = data.DataString);
            // Enum.Parse throws if TaskTypeKey, DataGetType or any of the three reward types is
            // not a member name.
            TaskTypeKey = (TaskType)Enum.Parse(typeof(TaskType), data.TaskTypeKey);
            TheDataGetType = (DataGetType)Enum.Parse(typeof(DataGetType), data.DataGetType);
            var reward1 = RewardHelper.GetCommonReward(
                (CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType1),
                data.RewardId1, data.RewardNum1);
            var reward2 = RewardHelper.GetCommonReward(
                (CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType2),
                data.RewardId2, data.RewardNum2);
            var reward3 = RewardHelper.GetCommonReward(
                (CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType3),
                data.RewardId3, data.RewardNum3);

            // The list is cleared so that it holds exactly the three slot rewards, in slot order.
            if (RewardList == null)
                RewardList = new List<CommonRewardData>();
            RewardList.Clear();
            RewardList.Add(reward1);
            RewardList.Add(reward2);
            RewardList.Add(reward3);
        }

        public override string TaskSource
        {
            get { return "七日任务"; }
        }

        public override bool IsCompleted
        {
            get
            {
                // A day-7 task counts as complete when CurrentValue is between 1 and TargetValue
                // inclusive. With a target of 10, a value of 3 is complete, but 0 or 11 is not.
                // Tasks for other days use the base rule.
                if (OpenDay == 7)
                {
                    return CurrentValue <= TargetValue && CurrentValue > 0;
                }
                return base.IsCompleted;
            }
        }


        public override void GetData(object value, string key)
        {
            // The incoming value and key are ignored; TaskDataHelper recomputes this task's value.
            TaskDataHelper.SetRefreshTaskValue(this);
            Singleton<EDTaskManager>.Instance.NewFinishTask = true;
        }

        public override void FinishTask()
        {
            base.FinishTask();
        }

        public HappySevenSaveData GetSaveData()
        {
            return new HappySevenSaveData(){Id = ID, IsReceived = IsReceived};
        }

        public void RefreshData(HappySevenSaveData data)
        {
            // Only the received flag is restored, written to the backing field.
            isReceived = data.IsReceived;
        }
    }

    public class HappySevenDaySaveData
    {
        public int OpenDay;

        public bool IsActivityClose;

        public bool IsSevenDayClose;
    }
}
