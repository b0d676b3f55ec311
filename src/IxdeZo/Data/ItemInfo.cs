/*
 * Converts a serialized ItemData row into a read-only item description and turns the color and
 * source strings into enums. Every setter is private except Description's, which is virtual and
 * protected so subclasses may set or override it.
 */
using System;
using XLua;

namespace IxdeZo.Data {

/// <summary>
/// 道具数据类<br/>
/// ID：道具ID<br/>
/// ItemColor:道具品质<br/>
/// Description：道具描述<br/>
/// SellPrice：出售价格，-1为不可出售<br/>
/// ｜- GoldPrice：道具金币价格，无则0<br/>
/// ____- DiamondPrice：道具钻石价格，无则0
/// </summary>
[Hotfix]
[LuaCallCSharp]
public class ItemInfo {

    public ItemInfo (ItemData data) {
        ID = data.ID;
        Name = data.Name;
        Description = data.Description;
        SellPrice = data.SellPrice;
        // IColor and ItemFromType must name members of ItemColor and ItemFromType, or Enum.Parse
        // throws and the item is not created.
        ItemColor = (ItemColor) Enum.Parse(typeof(ItemColor), data.IColor);
        GoldPrice = data.GoldPrice;
        DiamondPrice = data.DiamondPrice;
        FromType = (ItemFromType) Enum.Parse(typeof(ItemFromType),data.ItemFromType);
        FromDungeonId = data.FromDungeonId;
        CommonDiamondPrice = data.CommonDiamondPrice;
        NeedRemain = data.NeedRemain;
        UsedValue = data.UsedValue;
    }

    public int ID { get; private set; }

    public ItemColor ItemColor { get; private set; }

    public string Name {
        get; private set;
    }

    public virtual string Description { get; protected set; }

    public int SellPrice { get; private set; }

    /// <summary>
    /// Any negative SellPrice, such as -1, marks the item as unsellable; 0 still counts as
    /// sellable.
    /// </summary>
    public bool CannotSell {
        get { return SellPrice < 0; }
    }

    public bool NeedRemain {
        get; private set;
    }

    public ItemFromType FromType { get; private set; }

    public int FromDungeonId { get; private set; }

    public int CommonDiamondPrice { get; private set; }

    public int GoldPrice { get; private set; }
    public int DiamondPrice { get; private set; }
    public int UsedValue { get; private set; }
}
}
