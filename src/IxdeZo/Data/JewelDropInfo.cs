/*
 * Turns a JewelDropData row into a weighted random entry: RealId becomes Id and ChanceInGroup
 * becomes Weight. Type must name a CommonRewardType, or Enum.Parse throws.
 */
using System;
using FensaVel;
using XLua;

namespace IxdeZo.Data {

/// <summary>
/// 关卡宝石掉落信息
/// </summary>
[Hotfix]
[LuaCallCSharp]
public class JewelDropInfo : RandomObject {
    public int GroupId;
    public CommonRewardType DropType;
    public int RewardNum;

    public JewelDropInfo (JewelDropData dropData) {
        GroupId = dropData.GroupId;
        DropType = (CommonRewardType) Enum.Parse(typeof(CommonRewardType), dropData.Type);
        this.Id = dropData.RealId;
        this.RewardNum = dropData.RewardNum;
        this.Weight = dropData.ChanceInGroup;
    }
}
}
