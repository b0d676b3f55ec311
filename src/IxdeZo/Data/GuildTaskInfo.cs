/*
 * Builds a runtime guild task from one table row and reduces it to a saveable ID. The constructor
 * copies the row's fields and parses its string keys into the CommonRewardType, GuildTaskType and
 * DataGetType enums. It then passes the data string to GetdataKeystring. GetData ignores its
 * arguments: it asks the guild task manager to push this task's progress in, then raises a
 * "SetGuildTaskValue" change event. GetCopy gives each task slot its own object, and GetSaveData
 * keeps only the ID, so progress is recomputed after loading rather than stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    public class GuildTaskInfo : BaseTaskInfo
    {
        public GuildTaskInfo (GuildTaskData data)
        {
            ID = data.ID;
            TaskName = data.Name;
            Level = data.Level;
            TargetValue = data.TargetValue;
            TaskDescribe = data.Des;
            RewardList = new List<CommonRewardData>();
            // Enum.Parse throws on a type name that is not a CommonRewardType member. Both reward
            // slots are always added, so RewardList always holds exactly two entries, whatever the
            // second slot contains.
            RewardList.Add(RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType1), data.RewardId1, data.RewardNum1));
            RewardList.Add(RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType2), data.RewardId2, data.RewardNum2));
            Weight = data.Weight;
            //任务跳转键
            TaskJumpKey = data.TaskJumpKey;
            //任务类型
            TheTaskType = (GuildTaskType)Enum.Parse(typeof(GuildTaskType), data.TaskTypeKey);
            //任务数据参数
            Para2 = data.Para2;
            //任务数据获取类型
            TheDataGetType = (DataGetType)Enum.Parse(typeof(DataGetType), data.TheDataGetType);
            //获取数据键
            GetdataKeystring(data.DataString);
        }

        //--等级
        public int Level { get; set; }

        //--权重
        public int Weight { get; set; }
        //--任务来源
        public override string TaskSource
        {
            get 
            {
                return "公会任务";
            }
        }

        public GuildTaskType TheTaskType { get; set; }

        /// <summary>
        /// Both parameters are unused; the manager decides which counter feeds this task from
        /// TheTaskType and Para2.
        /// </summary>
        public override void GetData(object value, string key)
        {
            Singleton<GuildTaskManager>.Instance.GetTaskData(this);
            Singleton<UserDataEventManager>.Instance.OnValueChange (null, null, "SetGuildTaskValue");
        }

        /// <summary>
        /// 获取副本
        /// </summary>
        /// <returns></returns>
        public GuildTaskInfo GetCopy()
        {
            // MemberwiseClone is shallow, so the copy shares RewardList and other reference fields
            // with the template it came from.
            return (GuildTaskInfo)MemberwiseClone();
        }

        public GuildTaskSaveData GetSaveData()
        {
            // Only the ID is stored; after loading, the task is rebuilt from the table and its
            // progress is pulled again from the saved counters.
            GuildTaskSaveData data = new GuildTaskSaveData();
            data.ID = ID;
            return data;
        }

    }

    /// <summary>
    /// 用于保存数值
    /// </summary>
    public class GuildTaskCommonSaveData
    {
        //--小怪击杀数
        public int monsterKillNum;
        //--公会BOSS挑战次数
        public int guildBossChallengeTimes;
        //--蓝色天赋赠送次数
        public int blueGeniusTimes;
        //--紫色天赋赠送次数
        public int purpleGeniusTimes;
        //--金色天赋赠送次数
        public int goldGeniusTimes;
        //--快速战斗次数
        public int fastFightTimes;
        //--熔炼次数
        public int meltenTimes;
    }

    /// <summary>
    /// 用于保存各个任务id
    /// </summary>
    public class GuildTaskSaveData
    {
        //--引导任务ID
        public int ID;
    }
}
