using System;

namespace IxdeZo.Data {

/// <summary>
/// 关卡宝石掉落数据
/// </summary>
[Serializable]
public class JewelDropData {
    public int GroupId;
    public string Type; //类型
    public int RealId; //宝石奖励的ID
    public int RewardNum; //奖励数量
    /// <summary>
    /// Weight relative to the other entries of the same group.
    /// </summary>
    public int ChanceInGroup; //权重
}
}
