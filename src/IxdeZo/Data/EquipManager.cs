/*
 * Holds the equipment tables that InitLocalData loads: per-hero-type template lists,
 * color-attribute caps by quality level, per-color ratio, melt yield and upgrade chance, and make
 * recipes. SetTableToUseBasedOnCurHero points EquipList and ColorAttriDic at one hero type's
 * tables. Item creation, melting and color rolls all read through those two fields, so that call
 * must come first. New items are random copies of templates at a quality level snapped by
 * GetClosestLevel, then given a color. Scores are a weighted sum of eleven attributes taken from
 * CommonData.AttriPointDic.
 */
using System;
using System.Collections.Generic;
using XLua;
using UnityEngine;

namespace IxdeZo.Data
{
    [LuaCallCSharp]
    [Hotfix]
    public class EquipManager : Singleton<EquipManager>
    {
        /// <summary>
        /// Base multiplier per color, applied to the cap by GetRandomRatio.
        /// </summary>
        public Dictionary<EquipColor, float> ColorAttriRatioDic = new Dictionary<EquipColor, float>();

        /// <summary>
        /// Melt yield per color, read by EquipInfo.MeltValue.
        /// </summary>
        public Dictionary<EquipColor, int> EquipColorMeltDic = new Dictionary<EquipColor, int>();

        /// <summary>
        /// Chance, from 0 to 1, per color that melting an item yields a new one.
        /// </summary>
        public Dictionary<EquipColor, float> NewEquipChanceDic = new Dictionary<EquipColor, float>();

        /// <summary>
        /// Make recipes in table order; the order decides which recipe a roll lands on.
        /// </summary>
        public List<MakeEquipDataInfo> MakeEquipInfoList = new List<MakeEquipDataInfo>();

        /// <summary>
        /// Active template list; SetTableToUseBasedOnCurHero replaces it with one hero type's list,
        /// and it is empty until then.
        /// </summary>
        public List<EquipInfo> EquipList = new List<EquipInfo>();

        /// <summary>
        /// Active color caps keyed by quality level, switched together with EquipList.
        /// </summary>
        public Dictionary<int, FLAttribute> ColorAttriDic = new Dictionary<int, FLAttribute>();

        //Dic按职业，不按heroId
        private List<EquipInfo> WarriorEquipDic = new List<EquipInfo>();

        private List<EquipInfo> KnightEquipDic = new List<EquipInfo>();

        private List<EquipInfo> ArcherEquipDic = new List<EquipInfo>();

        private List<EquipInfo> MageEquipDic = new List<EquipInfo>();

        /// <summary>
        /// Keyed by QualityLevel from the color table; a repeated level makes Dictionary.Add throw
        /// during InitColorData.
        /// </summary>
        private Dictionary<int, FLAttribute> WarriorColorAttriDic = new Dictionary<int, FLAttribute>();

        private Dictionary<int, FLAttribute> KnightColorAttriDic = new Dictionary<int, FLAttribute>();

        private Dictionary<int, FLAttribute> ArcherColorAttriDic = new Dictionary<int, FLAttribute>();

        private Dictionary<int, FLAttribute> MageColorAttriDic = new Dictionary<int, FLAttribute>();

        #region MakeEquip

        /// <summary>
        /// Picks one make recipe by cumulative chance: a roll of 1..100 is reduced by each entry's
        /// Chance*100 in list order, and the first entry that takes it to zero or below wins. If
        /// the chances sum to less than 1, a high roll that matches nothing falls to the last entry.
        /// </summary>
        public MakeEquipInfo CreateEquipToMake(int posId)
        {
            MakeEquipInfo info = null;

            // Example with chances 0.5, 0.3 and 0.2: a roll of 65 becomes 15 after the first entry
            // and -15 after the second, so the second recipe is made.
            var rate = UnityEngine.Random.Range(1, 101);
            foreach (var data in this.MakeEquipInfoList)
            {
                // The cast truncates, so a chance of 0.155 counts as 15.
                rate -= (int)(data.Chance*100);

                if (rate <= 0)
                {
                    //创建装备
                    info = CreateEquipToMakeByData(data);

                    //记录花费的晶石
                    User.Me.CurHero.MakeEquipMeltCost[posId] = data.MeltValueCost;
                    break;
                }
            }

            // A roll that matched no entry takes the last entry in the list.
            if (info == null && this.MakeEquipInfoList.Count > 0)
            {
                var last = this.MakeEquipInfoList[this.MakeEquipInfoList.Count - 1];
                info = CreateEquipToMakeByData(last);
                User.Me.CurHero.MakeEquipMeltCost[posId] = last.MeltValueCost;
            }
            // An empty recipe list leaves info null, and this line then throws
            // NullReferenceException.
            User.Me.CurHero.MakeEquipList[posId] = info.EquipToMake;
            // The chosen item and its cost are stored on the hero for slot posId and saved at
            // once.
            User.Me.CurHero.SaveEquipData();
            return info;
        }

        /// <summary>
        /// Same weighted roll as CreateEquipToMake, with the same fall to the last entry, but nothing
        /// is recorded on the hero.
        /// </summary>
        public MakeEquipInfo CreateEquipToStore()
        {
            MakeEquipInfo info = null;

            var rate = UnityEngine.Random.Range(1, 101);
            foreach (var data in this.MakeEquipInfoList)
            {
                rate -= (int)(data.Chance * 100);

                if (rate <= 0)
                {
                    //创建装备
                    info = CreateEquipToMakeByData(data);
                    break;
                }
            }
            if (info == null && this.MakeEquipInfoList.Count > 0)
            {
                info = CreateEquipToMakeByData(this.MakeEquipInfoList[this.MakeEquipInfoList.Count - 1]);
            }
            // Returns null when there are no recipes.
            return info;
        }

        /// <summary>
        /// Picks a random template at the snapped level and rolls its color on a copy. With
        /// isAllHero true, every template at that level qualifies; with false, only ones matching
        /// the current hero do. An empty selection throws, because Random.Range(0, 0) returns 0 and
        /// index 0 does not exist.
        /// </summary>
        public EquipInfo CreateEquip(int level, EquipColor color, bool isAllHero = true)
        {
            int finalLevel = GetClosestLevel(level);

            var equipList = EquipList.FindAll(equip => equip.QualityLevel == finalLevel && (equip.MatchCurHero || isAllHero));

            int index = UnityEngine.Random.Range(0, equipList.Count);
            // Copying keeps the shared template free of the rolled color.
            var equip = equipList[index].GetCopy();

            equip.CreateColorAttribute(color);
            return equip;
        }

        /// <summary>
        /// Same as the overload above, restricted to one equipment position.
        /// </summary>
        public EquipInfo CreateEquip(int level, EquipColor color, bool isAllHero, EquipPos pos)
        {
            int finalLevel = GetClosestLevel(level);

            var equipList = EquipList.FindAll(equip => equip.QualityLevel == finalLevel && (equip.MatchCurHero || isAllHero) && equip.EquipPosition == pos);

            int index = UnityEngine.Random.Range(0, equipList.Count);
            var equip = equipList[index].GetCopy();

            equip.CreateColorAttribute(color);
            return equip;
        }

        /// <summary>
        /// Always limited to templates the current hero can use; make recipes go through this
        /// method.
        /// </summary>
        public EquipInfo CreateEquipMatchCurHero(int level, EquipColor color)
        {
            int finalLevel = GetClosestLevel(level);

            var equipList = EquipList.FindAll(equip => equip.QualityLevel == finalLevel && equip.MatchCurHero);

            int index = UnityEngine.Random.Range(0, equipList.Count);
            var equip = equipList[index].GetCopy();
            equip.CreateColorAttribute(color);
            return equip;
        }

        /// <summary>
        /// Rounds down to a multiple of 5, maps anything below 5 to 1, and caps the result at
        /// (display row count - 1) * 5. With 10 rows: 23 gives 20, 3 gives 1, 49 gives 45, and 50
        /// gives 45.
        /// </summary>
        public int GetClosestLevel(int level)
        {
            int finalLevel =  level/5*5;

            if (finalLevel <= 0)
            {
                return 1;
            }
            else if (level / 5 >= MonoSingleton<LocalData>.Instance.EquipDisplayData.Count)
            {
                return (MonoSingleton<LocalData>.Instance.EquipDisplayData.Count-1) * 5;
            }
            return finalLevel;
        }

        private MakeEquipInfo CreateEquipToMakeByData(MakeEquipDataInfo dataInfo)
        {
            var equip = CreateEquipMatchCurHero(dataInfo.FinalLevel, dataInfo.MakeColor);
            return new MakeEquipInfo(equip, dataInfo.MeltValueCost, dataInfo.DiamondPrice);
        }
        #endregion

        #region Melt
        /// <summary>
        /// Random.Range with floats includes both ends, so a ratio of 0.3 becomes a value from 0.25
        /// to 0.35.
        /// </summary>
        public float GetRandomRatio(EquipColor color)
        {
            float ranValue = UnityEngine.Random.Range(-0.05f, 0.05f);

            return this.ColorAttriRatioDic[color] + ranValue;
        }

        /// <summary>
        /// 使用时确保equip已经熔炼
        /// </summary>
        private EquipInfo CreateNewEquipWhenMelt(EquipInfo baseEquip)
        {
            // Any template of the same quality level in the active list qualifies, with no
            // hero-type match filter.
            var equipList = EquipList.FindAll(equip => equip.QualityLevel == baseEquip.QualityLevel);
            int index = UnityEngine.Random.Range(0, equipList.Count);
            var equip = equipList[index].GetCopy();

            // Steps to the next EquipColor value; Gold stays Gold.
            int newColor = baseEquip.EquipColor == EquipColor.Gold?(int)baseEquip.EquipColor:(int)baseEquip.EquipColor + 1;
            equip.CreateColorAttribute((EquipColor)newColor);
            return equip;
        }

        private EquipInfo TryGetNewEquipWhenMelt(EquipInfo baseEquip)
        {
            EquipInfo equip = null;
            var chance = this.NewEquipChanceDic[baseEquip.EquipColor];
            var rate = UnityEngine.Random.Range(1, 101);
            // The test is strictly less than chance*100 on a roll of 1 to 100, so a chance of 0.3
            // passes on rolls 1 to 29.
            if (rate < (int)(chance * 100))
            {
                equip = CreateNewEquipWhenMelt(baseEquip);
            }
            return equip;
        }
        /// <summary>
        /// For each item, adds its melt value to the hero (only if the item is in the bag), then
        /// rolls for a new item of the same quality one color higher, which goes into the bag.
        /// Saves once after the loop, then raises Melt_EquipNum with the input count and logs the
        /// action.
        /// </summary>
        public List<EquipInfo> MeltSomeEquip(List<EquipInfo> baseEquipList)
        {
            var newEquipList = new List<EquipInfo>();

            foreach (var equip in baseEquipList)
            {
                equip.Melten();
                var newEquip = TryGetNewEquipWhenMelt(equip);
                if (newEquip != null)
                {
                    newEquipList.Add(newEquip);
                    User.Me.CurHero.AddNewEquipToBag(newEquip, false);
                }
            }

            User.Me.CurHero.SaveEquipData();

            Singleton<UserDataEventManager>.Instance.OnValueChange(0, baseEquipList.Count, "Melt_EquipNum");

            //埋点：装备熔炼
            ServerManager.Instance.UserBehavior("熔炼装备", "熔炼了" + baseEquipList.Count + "件装备");

            return newEquipList;
        }

        public int GetTotalMeltValue(List<EquipInfo> baseEquipList)
        {
            // Sums color-based melt yields without checking whether each item is in the bag.
            var totalValue = 0;
            foreach (var equip in baseEquipList)
            {
                totalValue += equip.MeltValue;
            }
            return totalValue;
        }
        #endregion

        #region GetPoint

        public int GetPoint(EquipInfo equip)
        {
            return GetPoint(equip.FinalAttribute);
        }

        /// <summary>
        /// Scores a refine entry's attributes, converted for the current hero's type.
        /// </summary>
        public int GetPoint(RefineInfo refine)
        {
            return GetPoint(refine.GetCurFinalRefineAttri(User.Me.CurHero.HeroType));
        }

        /// <summary>
        /// 装备和精练属性的Point计算方法相同，所以写在这里
        /// </summary>
        public int GetPoint(SLAttribute finalAttri)
        {
            // Each of the eleven attributes is multiplied by its weight from AttriPointDic, and
            // the float sum is truncated: HP 1000 at weight 0.1 plus PhyAttack 50 at weight 2
            // gives 200. A missing weight key throws KeyNotFoundException.
            var pointDic = Singleton<CommonData>.Instance.AttriPointDic;

            float totalPoint = 0;

            totalPoint += finalAttri.HP*pointDic[SLAttri.HP];
            
            totalPoint += finalAttri.PhyAttack * pointDic[SLAttri.PhyAttack];

            totalPoint += finalAttri.MagAttack * pointDic[SLAttri.MagAttack];

            totalPoint += finalAttri.Critical * pointDic[SLAttri.Critical];

            totalPoint += finalAttri.Armour * pointDic[SLAttri.Armour];

            totalPoint += finalAttri.MagicRes * pointDic[SLAttri.MagicRes];

            totalPoint += finalAttri.Dodge * pointDic[SLAttri.Dodge];

            totalPoint += finalAttri.Hit * pointDic[SLAttri.Hit];

            totalPoint += finalAttri.Tenacity * pointDic[SLAttri.Tenacity];

            totalPoint += finalAttri.Arp * pointDic[SLAttri.Arp];

            totalPoint += finalAttri.Mgp * pointDic[SLAttri.Mgp];

            return (int)totalPoint;

        }

        #endregion

        #region Other
        /// <summary>
        /// Points the active fields at one hero type's tables by reference; any other type leaves
        /// the current tables in place.
        /// </summary>
        public void SetTableToUseBasedOnCurHero(HeroType type)
        {
            switch (type)
            {
                case HeroType.Warrior:
                    EquipList = this.WarriorEquipDic;
                    ColorAttriDic = WarriorColorAttriDic;
                    break;
                case HeroType.Knight:
                    EquipList = this.KnightEquipDic;
                    ColorAttriDic = KnightColorAttriDic;
                    break;
                case HeroType.Archer:
                    EquipList = this.ArcherEquipDic;
                    ColorAttriDic = ArcherColorAttriDic;
                    break;
                case HeroType.Mage:
                    EquipList = this.MageEquipDic;
                    ColorAttriDic = MageColorAttriDic;
                    break;
            }
        }

        /// <summary>
        /// Returns the stored list itself, or null for a hero type outside the four handled.
        /// </summary>
        public List<EquipInfo> GetBaseEquipList(HeroType type)
        {
            switch (type)
            {
                case HeroType.Warrior:
                    return WarriorEquipDic;
                case HeroType.Knight:
                    return this.KnightEquipDic;
                case HeroType.Archer:
                    return this.ArcherEquipDic;
                case HeroType.Mage:
                    return this.MageEquipDic;
                default:
                    return null;
            }
        }
        #endregion


        #region Init
        /// <summary>
        /// Meant to run once: a second call appends every template again, and Dictionary.Add throws
        /// on the repeated color and level keys.
        /// </summary>
        public override void InitLocalData()
        {
            InitAllEquip();
            InitColorData();
            InitColorAttriRatio();
            InitMakeEquipData();
        }

        private void InitAllEquip()
        {
            // Each table row becomes a template EquipInfo, with the four hero types kept in
            // separate lists.
            MonoSingleton<LocalData>.Instance.WarriorEquipDataList.ForEach(eData =>{ WarriorEquipDic.Add(new EquipInfo(eData)); });
            MonoSingleton<LocalData>.Instance.KnightEquipDataList.ForEach(eData =>{ KnightEquipDic.Add(new EquipInfo(eData)); });
            MonoSingleton<LocalData>.Instance.ArcherEquipDataList.ForEach(eData =>{ ArcherEquipDic.Add(new EquipInfo(eData)); });
            MonoSingleton<LocalData>.Instance.MageEquipDataList.ForEach(eData =>{ MageEquipDic.Add(new EquipInfo(eData)); });
        }

        private void InitColorData()
        {
            MonoSingleton<LocalData>.Instance.WarriorColorData.ForEach(clData =>{ WarriorColorAttriDic.Add(clData.QualityLevel, new FLAttribute(clData));});
            MonoSingleton<LocalData>.Instance.KnightColorData.ForEach(clData =>{ KnightColorAttriDic.Add(clData.QualityLevel, new FLAttribute(clData));});
            MonoSingleton<LocalData>.Instance.ArcherColorData.ForEach(clData =>{ ArcherColorAttriDic.Add(clData.QualityLevel, new FLAttribute(clData));});
            MonoSingleton<LocalData>.Instance.MageColorData.ForEach(clData =>{ MageColorAttriDic.Add(clData.QualityLevel, new FLAttribute(clData));});
        }

        private void InitColorAttriRatio()
        {
            foreach (var data in MonoSingleton<LocalData>.Instance.ColorRelateDataList)
            {
                // The color name must match an EquipColor member exactly, or Enum.Parse throws
                // ArgumentException.
                var color = (EquipColor)Enum.Parse(typeof (EquipColor), data.ColorType);
                ColorAttriRatioDic.Add(color, data.RatioValue);
                EquipColorMeltDic.Add(color, data.MeltValue);
                NewEquipChanceDic.Add(color, data.NewEquipChance);
            }
        }

        public void InitMakeEquipData()
        {
            // Appends to MakeEquipInfoList without clearing it first.
            foreach (var data in MonoSingleton<LocalData>.Instance.MakeEquipDataList)
            {
                var color = (EquipColor)Enum.Parse(typeof (EquipColor), data.Color);
                var info = new MakeEquipDataInfo(data.ID, data.MeltValue, color, data.ExtraLevel, data.Chance, data.DiamondPrice);
                MakeEquipInfoList.Add(info);
            }
        }
        #endregion
    }
}
