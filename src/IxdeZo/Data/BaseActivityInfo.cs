/*
 * Models one task-like activity with a target taken from activity config, a progress value, a
 * reward list and a received flag that allows the reward to be claimed once. The config
 * constructor turns the single reward row into a CommonRewardData. GetReward grants each reward
 * through RewardHelper, then records and shows the rewards. GetSaveData and RefreshActivity
 * persist and restore only the ID and the received flag, so progress has to be supplied again
 * after loading. Subclasses override the virtual members to add their own conditions.
 */
using System;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Data;
using Object = UnityEngine.Object;
namespace IxdeZo.Data
{
    public class BaseActivityInfo
    {
        /// <summary>
        /// Leaves RewardList null, so it must be set before GetReward or any other reader of the
        /// reward list runs.
        /// </summary>
        public BaseActivityInfo() { }

        public BaseActivityInfo(EDActivityData data)
        {
            RewardList = new List<CommonRewardData>();
            ID = data.ID;
            ActivityName = data.ActivityName;
            TargetValue = data.TargetValue;
            // The reward type is stored by enum name; Enum.Parse throws ArgumentException if the
            // name is not a CommonRewardType member.
            CommonRewardData reward = new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType),data.RewardID, data.RewardNum);
            RewardList.Add(reward);
        }

        public int ID { get; set; }

        public ObscuredInt TargetValue { get; set; }

        protected string activitySource = "普通任务";
        public virtual string ActivitySource
        {
            get { return activitySource; }
        }

        public string ActivityName { get; set; }

        public virtual ObscuredInt CurrentValue { get; set; }

        public virtual List<CommonRewardData> RewardList { get; set; }

        public virtual bool IsCompleted
        {
            get { return CurrentValue >= TargetValue; }
        }

        public virtual bool IsReceived
        {
            get;
            set;
        }

        public virtual void GetReward()
        {
            if (IsCompleted && !IsReceived)
            {
                // The flag is set before any reward is granted, so a repeated call finds
                // IsReceived true and grants nothing.
                IsReceived = true;
                RewardList.ForEach(item => RewardHelper.GetReward(item));
                RewardHelper.RewardFigureOut("领取" + ActivitySource, RewardList);
                RewardHelper.ShowCommonRewardPopup(RewardList, 0f, 0f);
            }
        }

        public TaskCompleteType ThisTaskCompleteType
        {
            get
            {
                // Received is checked first, so a claimed activity reports Received even if
                // CurrentValue later falls below TargetValue.
                if (IsReceived)
                    return TaskCompleteType.Received;
                else if (!IsReceived && IsCompleted)
                    return TaskCompleteType.Complete;
                else
                    return TaskCompleteType.Uncomplete;
            }
        }

        /// <summary>
        /// 获得存档数据
        /// </summary>
        /// <returns></returns>
        public virtual EDActivitySaveData GetSaveData()
        {
            return new EDActivitySaveData() { ID = ID, IsReceived = IsReceived };
        }

        /// <summary>
        /// 根据存档更新活动
        /// </summary>
        /// <param name="data"></param>
        public virtual void RefreshActivity(EDActivitySaveData data) {
            IsReceived = data.IsReceived;
        }

        /// <summary>
        /// Changes the label that GetReward passes to RewardFigureOut, unless a subclass overrides
        /// ActivitySource.
        /// </summary>
        public virtual void SetActivitySource(string activitySource)
        {
            this.activitySource = activitySource;
        }
    }
}
