/*
 * Tracks refinement per equipment slot: a level bought with gold, capped by a rank that is itself
 * bought with gold plus items once the level reaches the cap. EquipRefineManager fills four
 * per-hero-type stat tables, a gold table and a rank-up cost table from LocalData in
 * InitLocalData, and RefineInfo reads them through the singleton to check, pay for and total
 * refinement. IsLevelUpReady checks the same costs that LevelUp and RankUp deduct without
 * checking. Stats are the sum of one growth row per level plus one row per rank boundary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// A stat table row: LimitLevel, the top of the level band the row covers, becomes
    /// RefineKey.CorresLevel, and Position must name an EquipPos member.
    /// </summary>
    [Serializable]
    public class RefineAttriData
    {
        public String Position;
        public Int32 LimitLevel;
        public float HP;
        public float PhyAttack;
        public float MagAttack;
        public float Critical;
        public float CriticalRate;
        public float Armour;
        public float MagicRes;
        public float Dodge;
        public float Hit;
        public float Tenacity;
        public float Arp;
        public float Mgp;
    }

    /// <summary>
    /// Saved slot state; the RefineInfo constructor parses Position back with Enum.Parse, which
    /// throws on an unknown name.
    /// </summary>
    [Serializable]
    public class RefineAttriSaveData
    {
        public string Position;
        public Int32 CurrentLevel;
        public Int32 CurrentRank;
    }

    public class RefineInfo
    {
        public Int32 CurLevel { get; private set; }
        public Int32 CurRank { get; private set; }

        public EquipPos EquipPosition { get; private set; }

        public RefineInfo(EquipPos pos)
        {
            EquipPosition = pos;

            CurLevel = 0;
            CurRank = 0;
        }

        public RefineInfo(RefineAttriSaveData attriSaveData)
        {
            EquipPosition = (EquipPos) Enum.Parse(typeof (EquipPos), attriSaveData.Position);

            CurLevel = attriSaveData.CurrentLevel;
            CurRank = attriSaveData.CurrentRank;
        }

        /// <summary>
        /// Each rank opens ten levels, so rank 0 caps at 10 and rank 2 at 30; once CurRank reaches
        /// the global MaxLevel/10 (integer division) the cap is the global maximum, e.g. a maximum
        /// of 65 caps rank 5 at 60 and every rank from 6 at 65.
        /// </summary>
        public Int32 MaxLevel
        {
            get
            {
                if (this.CurRank >= Singleton<CommonData>.Instance.MaxLevel/10)
                {
                    return Singleton<CommonData>.Instance.MaxLevel;
                }
                else
                {
                    return (CurRank+1)*10;
                }
            }
        }

        public bool ReachMaxLevel
        {
            get { return CurLevel >= this.MaxLevel; }
        }

        public bool ReachFullMaxLevel
        {
            get { return CurLevel >= Singleton<CommonData>.Instance.MaxLevel; }
        }

        public bool CanLevelUp
        {
            get { return IsLevelUpReady(); }
        }

        /// <summary>
        /// Blocks plain level-ups once the slot catches up with the hero's level; rank-ups are not
        /// blocked by it.
        /// </summary>
        public bool IsOverHeroLevel
        {
            get { return CurLevel >= (Int32)User.Me.CurHero.CurLevel; }
        }

        #region Refine Method
        /// <summary>
        /// Pays the RefineGoldCostDic entry for the level being left (going 4 to 5 pays entry 4)
        /// and advances one level, with no funds or cap check; a level missing from the table
        /// throws KeyNotFoundException.
        /// </summary>
        public void LevelUp()
        {
            var heroData = User.Me.CurHero;

            heroData.Gold -= Singleton<EquipRefineManager>.Instance.RefineGoldCostDic[CurLevel];

            CurLevel++;
        }

        /// <summary>
        /// Costs are looked up by the target rank CurRank + 1; each listed item is removed in its
        /// count before the rank advances.
        /// </summary>
        public void RankUp()
        {
            var upInfo = Singleton<EquipRefineManager>.Instance.RefineRankUpDic[CurRank + 1];

            var heroInfo = User.Me.CurHero;

            heroInfo.Gold -= upInfo.GoldCost;

            foreach (var item in upInfo.ExtraCostList)
            {
                User.Me.CurHero.RemoveItem(item.Key, item.Value);
            }

            CurRank++;
        }

        public void ResetLevel()
        {
            CurLevel = 0;
            CurRank = 0;
        }

        /// <summary>
        /// Checks run in order: the full cap refuses first; the hero-level limit applies only below
        /// the rank cap; at the rank cap the next step is a rank-up, so gold and every extra item
        /// are compared to the next rank's costs, otherwise only gold is compared to the current
        /// level's cost.
        /// </summary>
        public bool IsLevelUpReady()
        {
            if (this.ReachFullMaxLevel)
            {
                return false;
            }
            if (this.IsOverHeroLevel && !ReachMaxLevel)
            {
                return false;
            }

            if (this.ReachMaxLevel)
            {
                var rankUpInfo = Singleton<EquipRefineManager>.Instance.RefineRankUpDic[CurRank + 1];
                if (User.Me.CurHero.Gold < rankUpInfo.GoldCost)
                {
                    return false;
                }
                foreach (var costItem in rankUpInfo.ExtraCostList)
                {
                    if (User.Me.CurHero.ItemInfoList[costItem.Key] < costItem.Value)
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (User.Me.CurHero.Gold < Singleton<EquipRefineManager>.Instance.RefineGoldCostDic[CurLevel])
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region GetAttribute
        /// <summary>
        /// A rank bonus is the growth row covering level rank*10, e.g. rank 2 reads the row for
        /// level 20.
        /// </summary>
        public SLAttribute GetRankUpGrowAttri(int rank, EquipPos pos, HeroType type)
        {
            return  GetRefineGrowAttri(rank*10, pos, type);
        }

        public SLAttribute GetRankUpAttri(int rank, EquipPos pos, HeroType type)
        {
            var attribute = new SLAttribute();
            for (int i = 1; i <= rank; i++)
            {
                attribute += GetRankUpGrowAttri(i, pos, type);
            }
            return attribute;
        }

        /// <summary>
        /// Walks the table's keys in enumeration order, subtracting each band's width (CorresLevel
        /// minus the previous one) until the remainder is zero or less; with keys enumerated as 10
        /// then 20, level 15 leaves 5 then -5, selecting CorresLevel 20. Level 0 takes the first
        /// key, and a level no band absorbs keeps the default 10. The final lookup throws if the
        /// (pos, CorresLevel) pair is absent.
        /// </summary>
        public SLAttribute GetRefineGrowAttri(int level, EquipPos pos, HeroType type)
        {
            int corresLevel = 10;
            int currentLevel = 0;

            var _refineAttri = Singleton<EquipRefineManager>.Instance.SetRefineTableToUseBasedOnCurHero(type);

            foreach (var key in _refineAttri.Keys)
            {
                level -= (key.CorresLevel - currentLevel);

                currentLevel = key.CorresLevel;
                if (level <= 0)
                {
                    corresLevel = key.CorresLevel;
                    break;
                }
            }
            var finalKey = new RefineKey(pos, corresLevel);
            return _refineAttri[finalKey];
        }

        /// <summary>
        /// Sums one row per level for levels 0 to level - 1, so level 3 adds the rows for 0, 1 and
        /// 2.
        /// </summary>
        public SLAttribute GetRefineAttri(int level, EquipPos pos, HeroType type)
        {
            var attribute = new SLAttribute();
            for (int i = 0; i < level; i++)
            {
                attribute += GetRefineGrowAttri(i, pos, type);
            }
            return attribute;
        }

        /// <summary>
        /// At level 0 nothing is granted, even when rank is above 0.
        /// </summary>
        public SLAttribute GetFinalRefineAttri(int level, int rank, EquipPos pos, HeroType type)
        {
            if (level == 0)
            {
                return new SLAttribute();
            }
            return GetRefineAttri(level, pos, type) + GetRankUpAttri(rank, pos, type);
        }

        public SLAttribute GetCurFinalRefineAttri(HeroType type)
        {
            return GetFinalRefineAttri(CurLevel, CurRank, EquipPosition, type);
        }

        #endregion
    }

    /// <summary>
    /// A struct without equality overrides, so dictionary lookups match on both Position and
    /// CorresLevel by value.
    /// </summary>
    public struct RefineKey
    {
        public EquipPos Position;
        public Int32 CorresLevel;

        public RefineKey(EquipPos pos, Int32 corresLevel)
        {
            Position = pos;
            CorresLevel = corresLevel;
        }

        public RefineKey(RefineAttriData rfData)
        {
            Position = (EquipPos)Enum.Parse(typeof(EquipPos), rfData.Position);
            CorresLevel = rfData.LimitLevel;
        }
    }

    [Serializable]
    public class RefineGoldCostData
    {
        public Int32 Level;
        public Int32 Gold;
    }

    [Serializable]
    public class RefineRankUpCostData
    {
        public Int32 RankLevel;
        public Int32 Gold;
        public string ExtraCost; //StringFormat:ItemId#num,ItemId#num....
    }

    public class RefineRankUpInfo
    {
        public Int32 RankLevel;
        public Int32 GoldCost;

        public Dictionary<ItemInfo, Int32> ExtraCostList = new Dictionary<ItemInfo, int>();

        public RefineRankUpInfo(RefineRankUpCostData costData)
        {
            RankLevel = costData.RankLevel;
            GoldCost = costData.Gold;

            // An empty ExtraCost yields one empty entry that Int32.Parse rejects, a repeated item
            // id makes Add throw, and an unknown id throws from AllItemDic, so ItemManager must be
            // loaded before rank-up costs are built.
            var items = costData.ExtraCost.Split(',');

            for (int i = 0; i < items.Length; i++)
            {
                var detail = items[i].Split('#');
                var itemId = Int32.Parse(detail[0]);
                var itemNum = Int32.Parse(detail[1]);

                ExtraCostList.Add(Singleton<ItemManager>.Instance.AllItemDic[itemId],itemNum);
            }
        }
    }

    [XLua.LuaCallCSharp]
    [XLua.Hotfix]
    public class EquipRefineManager : Singleton<EquipRefineManager>
    {
        /// <summary>
        /// Set by GetTableBasedOnHeroType to the same dictionary object as one per-type table, not
        /// a copy.
        /// </summary>
        public Dictionary<RefineKey, SLAttribute> RefineAttriDic = new Dictionary<RefineKey, SLAttribute>();

        public Dictionary<int, Int32> RefineGoldCostDic = new Dictionary<int, int>();
        
        public Dictionary<int, RefineRankUpInfo> RefineRankUpDic = new Dictionary<int, RefineRankUpInfo>();

        private Dictionary<RefineKey, SLAttribute> WarriorRefineAttriDic = new Dictionary<RefineKey, SLAttribute>();
        private Dictionary<RefineKey, SLAttribute> KnightRefineAttriDic = new Dictionary<RefineKey, SLAttribute>();
        private Dictionary<RefineKey, SLAttribute> ArcherRefineAttriDic = new Dictionary<RefineKey, SLAttribute>();
        private Dictionary<RefineKey, SLAttribute> MageRefineAttriDic = new Dictionary<RefineKey, SLAttribute>();

        #region PublicMethod

        /// <summary>
        /// Returns null for any hero type outside the four handled.
        /// </summary>
        public Dictionary<RefineKey, SLAttribute> SetRefineTableToUseBasedOnCurHero(HeroType type)
        {
            switch (type)
            {
                case HeroType.Warrior:
                    return WarriorRefineAttriDic;
                case HeroType.Knight:
                    return KnightRefineAttriDic;
                case HeroType.Archer:
                    return ArcherRefineAttriDic;
                case HeroType.Mage:
                    return MageRefineAttriDic;
                default:
                    return null;
            }
        }

        public void GetTableBasedOnHeroType(HeroType type)
        {
            switch (type)
            {
                case HeroType.Warrior:
                    RefineAttriDic = WarriorRefineAttriDic;
                    break;
                case HeroType.Knight:
                    RefineAttriDic = KnightRefineAttriDic;
                    break;
                case HeroType.Archer:
                    RefineAttriDic = ArcherRefineAttriDic;
                    break;
                case HeroType.Mage:
                    RefineAttriDic = MageRefineAttriDic;
                    break;
            }     
        }

        /// <summary>
        /// Counts the current hero's slots whose refine level is at least level.
        /// </summary>
        public int GetReachedRefineNum(int level)
        {
            var num = 0;
            foreach (var refineInfo in User.Me.CurHero.PosRefineData.Values)
            {
                if (refineInfo.CurLevel >= level)
                {
                    num ++;
                }
            }
            return num;
        }
        #endregion

        #region Init

        /// <summary>
        /// Every table is filled with Add, so a duplicate key in LocalData, or a second call with
        /// the same data, throws ArgumentException.
        /// </summary>
        public override void InitLocalData()
        {
            InitRefineData();
            InitCostTable();
            InitRankUpCost();
        }

        private void InitRefineData()
        {
            MonoSingleton<LocalData>.Instance.WarriorRefineData.ForEach(rfData =>{ WarriorRefineAttriDic.Add(new RefineKey(rfData), new SLAttribute(rfData));});
            MonoSingleton<LocalData>.Instance.KnightRefineData.ForEach(rfData =>{ KnightRefineAttriDic.Add(new RefineKey(rfData), new SLAttribute(rfData));});
            MonoSingleton<LocalData>.Instance.ArcherRefineData.ForEach(rfData =>{ ArcherRefineAttriDic.Add(new RefineKey(rfData), new SLAttribute(rfData));});
            MonoSingleton<LocalData>.Instance.MageRefineData.ForEach(rfData =>{ MageRefineAttriDic.Add(new RefineKey(rfData), new SLAttribute(rfData));});
        }

        private void InitCostTable()
        {
            MonoSingleton<LocalData>.Instance.RefineGoldCostDataList.ForEach(rgCostData =>{ RefineGoldCostDic.Add(rgCostData.Level, rgCostData.Gold);});
        }

        private void InitRankUpCost()
        {
            MonoSingleton<LocalData>.Instance.RefineRankUpCostDataList.ForEach(ruCostData => { RefineRankUpDic.Add(ruCostData.RankLevel, new RefineRankUpInfo(ruCostData)); });
        }
        #endregion

    }
}
