using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    //--公会任务
    [Serializable]
    public class GuildTaskData
    {
        //--ID
        public int ID;
        //--名称
        public string Name;
        //--等级
        public int Level;
        //--描述
        public string Des;
        //--目标值
        public int TargetValue;
        //--奖励类型1
        public string RewardType1;
        //--奖励ID1
        public int RewardId1;
        //--奖励数量1
        public int RewardNum1;
        //--奖励类型2
        public string RewardType2;
        //--奖励ID2
        public int RewardId2;
        //--奖励数量2
        public int RewardNum2;
        //--权重
        public int Weight;
        //--任务跳转键
        public string TaskJumpKey;
        //--任务类型键
        public string TaskTypeKey;
        //--数据键
        public string DataString;
        //--数据参数
        public int Para2;
        //--数据获取类型
        public string TheDataGetType;
    }
}
