/*
 * Tracks one achievement that has several levels, with target, description, extra parameter and
 * reward list each stored per level number in parallel dictionaries. The constructor stores the
 * first data row and starts at CurrentLevel 1. AddAchievementTaskInfo adds further rows, and the
 * overridden getters read the entry for CurrentLevel. FinishTask grants the current reward, then
 * either advances a level or, at the last level, marks the task received. Saving keeps only the
 * ID, level and received flag, and LoadSaveData clamps the level by the number of levels, so all
 * rows should be added before loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    public class AchievementTaskInfo : BaseTaskInfo
    {
        /// <summary>
        /// Maps level number to target value. Keys must run consecutively from 1, because
        /// FinishTask probes CurrentLevel + 1 and MaxLevel counts keys.
        /// </summary>
        public Dictionary<int, int> TargetValueDic = new Dictionary<int, int>();
        public Dictionary<int, List<CommonRewardData>> RewardDic = new Dictionary<int, List<CommonRewardData>>();
        public Dictionary<int, string> DescribeDic = new Dictionary<int, string>();
        public Dictionary<int, int> Para2Dic = new Dictionary<int, int>();

        /// <summary>
        /// Enum.Parse throws for a name that is not in the enum. The getters index by CurrentLevel,
        /// which starts at 1, so a level-1 row must be present, given here or through
        /// AddAchievementTaskInfo, before they are read.
        /// </summary>
        public AchievementTaskInfo(AchievementTaskData data)
        {
            ID = data.ID;
            TaskName = data.TaskName;
            TaskTypeKey = (TaskType)Enum.Parse(typeof(TaskType), data.TaskTypeKey);
            DescribeDic.Add(data.Level, data.TaskDescribe);
            TargetValueDic.Add(data.Level, data.TargetValue);
            Para2Dic.Add(data.Level, data.Para2);
            var reward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum);
            var tempRewardList = new List<CommonRewardData>();
            tempRewardList.Add(reward);
            RewardDic.Add(data.Level, tempRewardList);
            CurrentLevel = 1;
            TaskDataType = (DataSource)Enum.Parse(typeof(DataSource), data.TaskDataType);
            DataString = data.DataString;
            TheDataGetType = (DataGetType)Enum.Parse(typeof(DataGetType), data.DataGetType);
            GetdataKeystring(data.DataString);
        }

        public override string TaskSource
        {
            get
            {
                return "主线任务";
            }
        }

        public int CurrentLevel { private set; get; }

        public override ObscuredInt TargetValue
        {
            get
            {
                return TargetValueDic[CurrentLevel];
            }
        }

        public override string TaskDescribe
        {
            get
            {
                return DescribeDic[CurrentLevel];
            }
        }

        public override ObscuredInt Para2
        {
            get
            {
                return Para2Dic[CurrentLevel];
            }
        }
        /// <summary>
        /// For PvpRank a value counts as done when it is positive and at most the target. With a
        /// target of 100, a value of 57 completes it, while 0 or 150 does not; other task types use
        /// the base rule.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                if (TaskTypeKey == TaskType.PvpRank)
                {
                    if (CurrentValue > 0 && CurrentValue <= TargetValue)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    return base.IsCompleted;
                }
            }
        }

        public override List<CommonRewardData> RewardList
        {
            get
            {
                return RewardDic[CurrentLevel];
            }
        }
        /// <summary>
        /// Only RewardList[0] is granted, matching the single entry each level is given. With
        /// levels 1 to 3, finishing at 1 or 2 advances CurrentLevel; finishing at 3 finds no level
        /// 4, so it sets isReceived and leaves CurrentLevel at 3.
        /// </summary>
        public override void FinishTask()
        {
            if (TargetValueDic.ContainsKey(CurrentLevel + 1))
            {
                RewardHelper.GetReward(RewardList[0]);
                RewardHelper.ShowCommonRewardPopup(RewardList, 0, 0);
                CurrentLevel++;
            }
            else
            {
                RewardHelper.GetReward(RewardList[0]);
                RewardHelper.ShowCommonRewardPopup(RewardList, 0, 0);
                isReceived = true;
            }
        }

        /// <summary>
        /// 成就的最大等级
        /// </summary>
        public int MaxLevel
        {
            get
            {
                // Counts keys rather than taking the largest one, so it equals the top level only
                // when levels are numbered 1 to N without gaps.
                return TargetValueDic.Keys.Count;
            }
        }
        public override void RefreshData(int value)
        {
            CurrentValue = value;
        }

        public override string TaskIconString
        {
            get
            {
                return GetIconString();
            }
        }

        /// <summary>
        /// Picks an icon name from the current level's first reward type; unmatched types give an
        /// empty string.
        /// </summary>
        private string GetIconString()
        {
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

        /// <summary>
        /// 增加新成就等级
        /// </summary>
        public void AddAchievementTaskInfo(AchievementTaskData data)
        {
            // Dictionary.Add throws if this level is already present, so each level row may be
            // added only once.
            DescribeDic.Add(data.Level, data.TaskDescribe);
            TargetValueDic.Add(data.Level, data.TargetValue);
            Para2Dic.Add(data.Level, data.Para2);
            var reward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum);
            var tempRewardList = new List<CommonRewardData>();
            tempRewardList.Add(reward);
            RewardDic.Add(data.Level, tempRewardList);
        }

        /// <summary>
        /// MemberwiseClone is shallow: the copy shares all four dictionaries with the original, so
        /// levels added to one appear in both, while CurrentLevel is copied as its own value.
        /// </summary>
        public AchievementTaskInfo GetCopy()
        {
            return this.MemberwiseClone() as AchievementTaskInfo;
        }

        /// <summary>
        /// Ignores both arguments and hands this task to TaskDataHelper.SetRefreshTaskValue.
        /// </summary>
        public override void GetData(object value, string key)
        {
            TaskDataHelper.SetRefreshTaskValue(this);
        }

        #region 存储数据方法

        public AchievementTaskSaveData GetSaveData()
        {
            var saveData = new AchievementTaskSaveData();
            saveData.ID = this.ID;
            saveData.CurrentLevel = this.CurrentLevel;
            saveData.IsReceved = this.IsReceived;
            return saveData;
        }

        /// <summary>
        /// Clamps the saved level into 1..MaxLevel. With three levels loaded, a saved 5 becomes 3,
        /// and a saved 0 or negative value becomes 1.
        /// </summary>
        public void LoadSaveData(AchievementTaskSaveData asData)
        {
            this.isReceived = asData.IsReceved;
            if (asData.CurrentLevel > MaxLevel)
            {
                CurrentLevel = MaxLevel;
            }
            else if (asData.CurrentLevel <= 0)
            {
                CurrentLevel = 1;
            }
            else
            {
                CurrentLevel = asData.CurrentLevel;
            }
        }
        #endregion
    }
}
