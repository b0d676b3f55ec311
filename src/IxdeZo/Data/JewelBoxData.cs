/*
 * Serializable jewel box row holding hero type, upgrade level, hero level, jewel count, group id
 * and box type.
 */
using System;

namespace IxdeZo.Data {

/// <summary>
/// 宝箱数据
/// </summary>
[Serializable]
public class JewelBoxData {
    public string HeroType;
    public int UpgradeLevel;
    public int HeroLevel;
    public int JewelNum;
    public int JewelGroupId;
    public string BoxType;
}
}
