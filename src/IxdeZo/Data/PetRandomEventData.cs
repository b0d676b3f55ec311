using System;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// 宠物随机掉落的储存类
    /// </summary>
    [Serializable]
    public class PetDrawingRewardPoolData
    {
        /// <summary>
        /// 组ID
        /// </summary>
        public int GroupId;

        /// <summary>
        /// 奖励类型ID
        /// </summary>
        public string Type;

        /// <summary>
        /// 道具的id
        /// </summary>
        public int RealId;

        /// <summary>
        /// 数量
        /// </summary>
        public int Num;

        /// <summary>
        /// 组内概率
        /// </summary>
        public int ChanceInGroup;

        /// <summary>
        /// 在召唤里的权重
        /// </summary>
        public int Weight;
    }

    /// <summary>
    /// 宠物随随机机事件的存储类
    /// </summary>
    [Serializable]
    public class PetRandomEventData
    {
        /// <summary>
        /// 关卡ID
        /// </summary>
        public int SSId;

        /// <summary>
        /// 字符串组成的组
        /// </summary>
        public string PDropData;
    }
}
