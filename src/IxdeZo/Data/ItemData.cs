using System;

namespace IxdeZo.Data {

/// <summary>
/// 道具数据
/// </summary>
[Serializable]
public class ItemData {

    public int ID;
    public string Name; //道具名称
    public string Description;//道具描述
    public int SellPrice;//卖出价格
    /// <summary>
    /// Must name an ItemColor value.
    /// </summary>
    public string IColor;//道具品质
    public int GoldPrice;//道具金币价格，无则0
    public int DiamondPrice;//道具钻石价格，无则0
    /// <summary>
    /// Must name an ItemFromType value.
    /// </summary>
    public string ItemFromType;//道具来源
    public int FromDungeonId;//如果关卡掉落,关卡id
    public int CommonDiamondPrice;//如果通过神秘商店购买
    public bool NeedRemain;//即使0个数也显示
    public int UsedValue;//是否会消耗

}
}
