/*
 * Describes equipment in three forms: the table row, the per-item save record, and the runtime
 * EquipInfo, which combines a base attribute taken from the table with a per-item random color
 * attribute. Template EquipInfo objects are built once from table rows. New items are shallow
 * copies of templates that are then given a color by CreateColorAttribute, and saved items are
 * rebuilt by finding their template by ID in the owner's hero-type list. An item's score comes
 * from EquipManager weighting FinalAttribute, which is the base plus the color bonus converted for
 * the owner's hero type. The comparers sort by color, quality or score, and equip, unequip, sell
 * and melt move items in and out of the current hero's bag.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using FensaVel.UI;
using XLua;

namespace IxdeZo.Data
{
    #region 数据结构

    /// <summary>
    /// Row of the equipment table. EquipPosition and MatchedType hold enum names that the EquipInfo
    /// constructor parses with Enum.Parse, which throws ArgumentException when a name matches no
    /// member.
    /// </summary>
    [Serializable]
    public class EquipData
    {
        public int ID;
        public string Name;
        public string EquipPosition;
        public int QualityLevel;
        public string Description;
        public float HP;
        public float PhyAttack;
        public float MagAttack;
        public float Critical;
        public float Armour;
        public float MagicRes;
        public float Dodge;
        public float Hit;
        public float Tenacity;
        public float Arp;
        public float Mgp;
        public int SellPrice;
        public string MatchedType;
    }

    /// <summary>
    /// Per-item save record: the template ID plus the state a single item adds (quality level in
    /// CurLevel, worn flag, color and its six rolled attributes); everything else is recovered from
    /// the template.
    /// </summary>
    [Serializable]
    public class EquipSaveData
    {
        public int ID;
        public int CurLevel;
        public bool IsEquiped;
        public string ColorName;
        public float CStrength;
        public float CAgility;
        public float CIntelligence;
        public float CSpirit;
        public float CStamina;
        public float CLuck;

        /// <summary>
        /// Packs the six C-prefixed fields into a new FLAttribute; SetColorAttriSaveData does the
        /// reverse.
        /// </summary>
        public FLAttribute GetColorAttri()
        {
            return new FLAttribute()
            {
                Strength = CStrength,
                Agility = CAgility,
                Intelligence = CIntelligence,
                Spirit = CSpirit,
                Stamina = CStamina,
                Luck = CLuck,
            };
        }

        public void SetColorAttriSaveData(FLAttribute attri)
        {
            CStrength = attri.Strength;
            CAgility = attri.Agility;
            CIntelligence = attri.Intelligence;
            CSpirit = attri.Spirit;
            CStamina = attri.Stamina;
            CLuck = attri.Luck;
        }

    }

    #endregion


    public class EquipColorComparer : IComparer<EquipInfo>
    {
        public int Compare(EquipInfo a, EquipInfo b)
        {
            return a.EquipColor.CompareTo(b.EquipColor);
        }
    }

    public class EquipQualityComparer : IComparer<EquipInfo>
    {
        public int Compare(EquipInfo a, EquipInfo b)
        {
            return a.QualityLevel.CompareTo(b.QualityLevel);
        }
    }


    /// <summary>
    /// Compares b to a, so sorting puts the highest Point first: points 50 and 80 sort as 80, 50.
    /// </summary>
    public class EquipPointComparer : IComparer<EquipInfo>
    {
        public int Compare(EquipInfo a, EquipInfo b)
        {
            return b.Point.CompareTo(a.Point);
          
        }
    }


    /// <summary>
    /// Sorting a list of these with the default comparer uses CompareTo, which puts the highest
    /// score first.
    /// </summary>
    [LuaCallCSharp, Hotfix(HotfixFlag.Stateless)]
    public class EquipInfo : IComparable<EquipInfo>
    {
        private SLAttribute baseAttribute;

        /// <summary>
        /// Per-item random bonus in FLAttribute form; FinalAttribute turns it into SLAttribute
        /// values for the owner's hero type.
        /// </summary>
        private FLAttribute colorAttribute;

        /// <summary>
        /// Builds a table template: no owner, not worn, default color and no color attribute until
        /// CreateColorAttribute runs on a copy.
        /// </summary>
        public EquipInfo(EquipData equipData)
        {
            baseAttribute = new SLAttribute(equipData);

            Description = equipData.Description;
            QualityLevel = equipData.QualityLevel;
            ID = equipData.ID;
            Name = equipData.Name;
            SellPrice = equipData.SellPrice;
            EquipPosition = (EquipPos)Enum.Parse(typeof(EquipPos), equipData.EquipPosition);
            MatchedType = (MatchedHeroType)Enum.Parse(typeof(MatchedHeroType), equipData.MatchedType);
           
        }


        /// <summary>
        /// Rebuilds a saved item from the template with the same ID in the owner's hero-type list.
        /// When no template has that ID, Find returns null and the next line throws
        /// NullReferenceException.
        /// </summary>
        public EquipInfo(EquipSaveData esData,HeroInfo owner)
        {


            List<EquipInfo> list = EquipManager.Instance.GetBaseEquipList(owner.HeroType);

            EquipInfo tmp = list.Find(equip => equip.ID == esData.ID);
            baseAttribute = tmp.BaseAttribute;

            ID = tmp.ID;
            Name = tmp.Name;
            Description = tmp.Description;
            EquipPosition = tmp.EquipPosition;
            MatchedType = tmp.MatchedType;
            SellPrice = tmp.SellPrice;

            // The save field CurLevel carries the quality level.
            QualityLevel = esData.CurLevel;
            IsEquiped = esData.IsEquiped;

            EquipColor = (EquipColor)Enum.Parse(typeof(EquipColor), esData.ColorName);

            colorAttribute = esData.GetColorAttri();
            Owner = owner;
        }

        /// <summary>
        /// Writes only per-item state; template fields are looked up again by ID on load.
        /// </summary>
        public EquipSaveData GetSaveData()
        {
            EquipSaveData esData = new EquipSaveData();
            esData.ID = ID;

            esData.CurLevel = QualityLevel;
            esData.IsEquiped = IsEquiped;
            esData.ColorName = EquipColor.ToString();
            esData.SetColorAttriSaveData(colorAttribute);
            
            return esData;
        }

        /// <summary>
        /// Compares the other item's score to this one's, giving descending order by score, the
        /// same order as EquipPointComparer.
        /// </summary>
        public int CompareTo(EquipInfo equip)
        {
            int myPoint = EquipManager.Instance.GetPoint(FinalAttribute);

            return EquipManager.Instance.GetPoint(equip.FinalAttribute).CompareTo(myPoint);
        }

        public SLAttribute BaseAttribute
        {
            get
            {
                return baseAttribute;
            }
            set { baseAttribute = value; }
        }
        public int ID { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public EquipPos EquipPosition { get; private set; }

        public int QualityLevel { get; private set; }

        /// <summary>
        /// 对应的宝石槽的数量
        /// </summary>
        public int JewelNum
        {
            // Looks up the display row whose QualityLevel equals this item's exactly, and gives 0
            // slots when there is none.
            get
            {
                EquipDisplayLevel display = MonoSingleton<LocalData>.Instance.EquipDisplayData.Find(
                    t => t.QualityLevel == QualityLevel);
                if (display != null)
                    return display.JewelNum;
                else return 0;
            }
        }

       

        /// <summary>
        /// 指定装备可用的花纹数量
        /// </summary>
        public int HasAvailableJewelNum
        {
            // Counts empty (null) slots in the jewel slot table for this equipment position, so
            // every item of the same position gets the same count; a position missing from
            // EquipJewelDic throws KeyNotFoundException.
            get
            {
                int num = 0;
                foreach (KeyValuePair<int, JewelBaseInfo> keyValuePair in JewelManager.Instance.EquipJewelDic[EquipPosition])
                {
                    if (keyValuePair.Value == null)
                        num++;
                }
                return num;
            }
        }

        /// <summary>
        /// 是否有空花纹，是否有可以安装的花纹
        /// </summary>
        public bool IsJewelAvailable
        {
            get
            {
                // True only when the position has an empty slot and NewLogicManager reports at
                // least one jewel to place.
                return HasAvailableJewelNum > 0 && NewLogicManager.Instance.AvailableJewelNum > 0;
            }
        }

        /// <summary>
        /// 装备显示出的强化等级
        /// </summary>
        public int DisplayLevel
        {
            get
            {
                // Unlike JewelNum, this snaps the level first, so quality 23 looks up the row for
                // 20; that row must exist, because the result is read without a null check.
                var level = EquipManager.Instance.GetClosestLevel(QualityLevel);
                //强化等级和品级的关系，取配表中的绝对值
                EquipDisplayLevel display = MonoSingleton<LocalData>.Instance.EquipDisplayData.Find(
                    t => t.QualityLevel == level);
                return display.DisplayLevel;
            }
        }

        public MatchedHeroType MatchedType { get; private set; }

        /// <summary>
        /// 需求出售价格
        /// </summary>
        public int SellPrice { get; private set; }

        public bool IsNew
        {
            get
            {
                if (!MatchCurHero)
                    return false;

                // An empty slot makes any matching item new. Otherwise the item must score at
                // least 20 above the worn one: with the worn item at 100, this item at 120 gives
                // true and at 119 gives false.
                EquipInfo target = User.Me.CurHero.EquipedList[EquipPosition];
                if (target == null)
                    return true;
                else return Point - target.Point >= 20;


            }
        } 

        /// <summary>
        /// The two enums are different types, so the match compares member names as strings.
        /// </summary>
        public bool MatchCurHero { get { return MatchedType == MatchedHeroType.All || MatchedType.ToString() == User.Me.CurHero.HeroType.ToString(); } }

        public FLAttribute ColorAttribute
        {
            get
            {
                return colorAttribute;
            }

            set { colorAttribute = value; }
        }
        public EquipColor EquipColor { get; private set; }
        /// <summary>
        /// 这个装备分解后获得的金属量
        /// </summary>
        public int MeltValue
        {
            get
            {
                // Melt yield depends only on color, read from the table EquipManager loads.
                return EquipManager.Instance.EquipColorMeltDic[EquipColor];
            }
        }
        /// <summary>
        /// 是否已穿戴
        /// </summary>
        public bool IsEquiped { get; private set; }

        /// <summary>
        /// 自己这件装备的最终属性，基础加颜色
        /// </summary>
        public SLAttribute FinalAttribute
        {
            get
            {
                // An item without an owner binds to the current hero on first read and keeps it; a
                // template read here passes that owner on to every later GetCopy.
                if (Owner == null)
                {
                    Owner = User.Me.CurHero;
                }
                //这里要区分英雄类型决定转不转化
                return baseAttribute + colorAttribute.GetSLAttri(Owner.HeroType);
            }
        }
        public HeroInfo Owner { get; private set; }


        public int Point
        {
            get { return EquipManager.Instance.GetPoint(this); }
        }

        /// <summary>
        /// Rolls the color bonus. Each value is the cap for this quality level from ColorAttriDic
        /// times GetRandomRatio(color), which is the color's table ratio plus up to 0.05 either
        /// way, so a cap of 100 with ratio 0.3 lands between 25 and 35. White sets nothing, Green
        /// sets the hero's main attribute, Blue adds one extra attribute, Purple also sets Stamina,
        /// and Gold adds a second extra. ColorAttriDic must already point at the current hero
        /// type's table and hold this QualityLevel.
        /// </summary>
        public void CreateColorAttribute(EquipColor equipColor)
        {
            EquipColor = equipColor;

            FLAttribute maxAttri = EquipManager.Instance.ColorAttriDic[QualityLevel];

            // Starts from an empty attribute so no value from the template or an earlier roll
            // survives.
            colorAttribute = FLAttribute.Empty();

            FLAttri baseAttri = User.Me.CurHero.GetMainAttri();
            List<FLAttri> newAttriList = new List<FLAttri>();
            // Extra attributes are drawn with AttributeHelper.GetRandomAttri from this list, which
            // starts with the main attribute and Stamina.
            newAttriList.Add(baseAttri);
            newAttriList.Add(FLAttri.Stamina);

            FLAttri extraAttri = FLAttri.Strength;

            switch (equipColor)
            {
                case EquipColor.White:

                    break;
                case EquipColor.Green:
                    colorAttribute.SetAttriValue(baseAttri, maxAttri.GetAttriValue(baseAttri) * EquipManager.Instance.GetRandomRatio(equipColor));
                    break;
                case EquipColor.Blue:
                    colorAttribute.SetAttriValue(baseAttri, maxAttri.GetAttriValue(baseAttri) * EquipManager.Instance.GetRandomRatio(equipColor));
                    extraAttri = AttributeHelper.GetRandomAttri(newAttriList);
                    colorAttribute.SetAttriValue(extraAttri, maxAttri.GetAttriValue(extraAttri) * EquipManager.Instance.GetRandomRatio(equipColor));
                    break;
                case EquipColor.Purple:
                    colorAttribute.SetAttriValue(baseAttri, maxAttri.GetAttriValue(baseAttri) * EquipManager.Instance.GetRandomRatio(equipColor));
                    extraAttri = AttributeHelper.GetRandomAttri(newAttriList);
                    colorAttribute.SetAttriValue(extraAttri, maxAttri.GetAttriValue(extraAttri) * EquipManager.Instance.GetRandomRatio(equipColor));
                    colorAttribute.SetAttriValue(FLAttri.Stamina, maxAttri.GetAttriValue(FLAttri.Stamina) * EquipManager.Instance.GetRandomRatio(equipColor));
                    break;
                case EquipColor.Gold:
                    colorAttribute.SetAttriValue(baseAttri, maxAttri.GetAttriValue(baseAttri) * EquipManager.Instance.GetRandomRatio(equipColor));
                    extraAttri = AttributeHelper.GetRandomAttri(newAttriList);
                    colorAttribute.SetAttriValue(extraAttri, maxAttri.GetAttriValue(extraAttri) * EquipManager.Instance.GetRandomRatio(equipColor));
                    colorAttribute.SetAttriValue(FLAttri.Stamina, maxAttri.GetAttriValue(FLAttri.Stamina) * EquipManager.Instance.GetRandomRatio(equipColor));
                    // Gold adds the first extra attribute to the list before drawing the second.
                    newAttriList.Add(extraAttri);
                    extraAttri = AttributeHelper.GetRandomAttri(newAttriList);
                    colorAttribute.SetAttriValue(extraAttri, maxAttri.GetAttriValue(extraAttri) * EquipManager.Instance.GetRandomRatio(equipColor));
                    break;
            }
        }

        /// <summary>
        /// Marks the item worn and takes it out of the current hero's bag; this method does not
        /// assign a slot.
        /// </summary>
        public void OnEquiped()
        {
            IsEquiped = true;
            HeroInfo hero = User.Me.CurHero;
            if (hero.BagEquipList.Contains(this))
            {
                hero.BagEquipList.Remove(this);
            }
        }

        public void OnGetOff()
        {
            IsEquiped = false;
            HeroInfo hero = User.Me.CurHero;
            // The Contains check keeps the bag from holding the item twice.
            if (!hero.BagEquipList.Contains(this))
            {
                hero.BagEquipList.Add(this);
            }
        }

        /// <summary>
        /// Pays SellPrice in gold only for an item found in the current hero's bag; a worn item,
        /// which OnEquiped took out of the bag, earns nothing and stays.
        /// </summary>
        public void Sell()
        {
            HeroInfo hero = User.Me.CurHero;
            if (hero.BagEquipList.Contains(this))
            {
                hero.Gold = (ObscuredFloat)(hero.Gold + SellPrice);
                hero.BagEquipList.Remove(this);
            }
        }

        /// <summary>
        /// Same rule as Sell, but adds the color-based MeltValue to the hero's melt total.
        /// </summary>
        public void Melten()
        {
            HeroInfo hero = User.Me.CurHero;
            if (hero.BagEquipList.Contains(this))
            {
                hero.MeltValue = (ObscuredInt)(hero.MeltValue + MeltValue);
                hero.BagEquipList.Remove(this);
            }
        }

        public EquipInfo GetCopy()
        {
            // MemberwiseClone copies fields shallowly, so reference-type fields are shared with
            // the source; CreateColorAttribute reassigns colorAttribute on the copy before writing
            // to it.
            return (EquipInfo)MemberwiseClone();
        }
    }

}
