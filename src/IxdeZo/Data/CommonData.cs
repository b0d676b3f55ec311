/*
 * Holds game-wide lookup tables and prices. InitLocalData copies rows from LocalData into
 * dictionaries: attribute points, attribute conversion, skill level-up cost, hero level-up
 * experience, bag enlargement cost, and one price table per purchase-times type. The price and
 * limit properties store nothing themselves and forward to UniData or to LocalData's max-level
 * list, so they always reflect those sources. GetTimesDiamondPrice looks up the price of the nth
 * purchase in any one of the price tables. The Serializable classes above CommonData are plain row
 * shapes for that local data.
 */
using System;
using System.Collections.Generic;

using IxdeZo.Utils;
using IxdeZo.Stage;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo;

namespace IxdeZo.Data
{
    [Serializable]
    public class LevelUpHonourData
    {
        public int Level;
        public int Cost;
    }

    [Serializable]
    public class EnlargeBagData
    {
        public int CurCapacity;
        public int DiamondCost;
    }

    [Serializable]
    public class AttriPointData
    {
        public string SLAttriName;
        public float Point;
    }

    [Serializable]
    public class AttriConvertData
    {
        public string FLAttriName;
        public float HP;
        public float PhyAttack;
        public float MagAttack;
        public float Critical;
        public float Armour;
        public float MagicRes;
        public float Dodge;
        public float Hit;
        public float Tenacity;
        //unlock attribute
        public float Arp;
        public float Mgp;

        public float ExtraAttackWhenMain;
    }

    [Serializable]
    public class HeroLevelUpData
    {
        public int CurLevel;
        public int ExpNeed;
    }

    [Serializable]
    public class TutoCommonData
    {
        public int SkillSlot2_UnlockStage;
        public int SkillSlot3_UnlockStage;
        /// <summary>
        /// Default unlock stages: skill slot 2 at stage 1 and slot 3 at stage 2.
        /// </summary>
        public TutoCommonData()
        {
            SkillSlot2_UnlockStage = 1;
            SkillSlot3_UnlockStage = 2;
        }
    }

    public class StoreCommonData
    {
        
        public double SilverOncePrice;
        public double SilverTencePrice;
        public double GoldOncePrice;
        public double GoldTencePrice;
    }
    
    public class CommonData : Singleton<CommonData>
    {
        /// <summary>
        /// These dictionaries stay empty until InitLocalData fills them.
        /// </summary>
        public Dictionary<SLAttri, float> AttriPointDic = new Dictionary<SLAttri, float>();
        public Dictionary<int, int> SkillLevelUpDic = new Dictionary<int, int>();
        public Dictionary<string, AttriConvertData> AttriConvertTable = new Dictionary<string, AttriConvertData>();
        /// <summary>
        /// Keyed by current level; the int ExpNeed of each row is stored here as a float.
        /// </summary>
        public Dictionary<int, float> LevelUpDic = new Dictionary<int, float>();
        public TutoCommonData TutoData = new TutoCommonData();
        /// <summary>
        /// Keyed by the row's current capacity, with the row's DiamondCost as the value.
        /// </summary>
        public Dictionary<int, int> EnlargeBagCost = new Dictionary<int, int>();

        //VIP次数购买花费字典
        public Dictionary<int, int> DungeonTimesPriceDic = new Dictionary<int, int>();
        public Dictionary<int, int> StageTimesPriceDic = new Dictionary<int, int>();
        public Dictionary<int, int> PvpTimesPriceDic = new Dictionary<int, int>();
        public Dictionary<int, int> BlackStoreTimesPriceDic = new Dictionary<int, int>();
        public Dictionary<int, int> BuildTimesPriceDic = new Dictionary<int, int>();
        public Dictionary<int, int> FastFightTimesPriceDic = new Dictionary<int, int>();
        public Dictionary<int, int> GoldPurchaseTimesPriceDic = new Dictionary<int, int>();
        public Dictionary<int, int> PetDrawingTimesPriceDic = new Dictionary<int, int>();

        public Dictionary<int, int> GuildTaskRefreshPriceDic = new Dictionary<int, int>();
        public Dictionary<int, int> GuildStoreRefreshPriceDic = new Dictionary<int, int>();

        public int MaxLevel
        {
            get
            {
                // Indexes the max-level list by the numeric value of the current upgrade level, so
                // the list order must follow that enum's values.
                return LocalData.Instance.UpgradeMaxLevelList[(int)UpgradeManager.Instance.UpgradeLevel].MaxLevel;
            }
        }

        public int SilverOncePrice
        {
            get
            {
                return MonoSingleton<UniData>.Instance.SilverOncePrice;
            }
        }

        public int SilverTencePrice
        {
            get
            {
                return MonoSingleton<UniData>.Instance.SilverTencePrice;
            }
        }

        public int GoldOncePrice
        {
            get
            {
                return MonoSingleton<UniData>.Instance.GoldOncePrice;
            }
        }

        public int GoldTencePrice
        {
            get
            {
                return MonoSingleton<UniData>.Instance.GoldTencePrice;
            }
        }

        public int DevelopFundPrice
        {
            get
            {
                return MonoSingleton<UniData>.Instance.DevelopFundPrice;
            }
        }

        public int SendFriendCoinNumOnce
        {
            get
            {
                return MonoSingleton<UniData>.Instance.SendFriendCoinNumOnce;
            }
        }

        public int PetOncePrice
        {
            get
            {
                return MonoSingleton<UniData>.Instance.PetOncePrice;
            }
        }

        public int PetTencePrice
        {
            get
            {
                return MonoSingleton<UniData>.Instance.PetTencePrice;
            }
        }

        public int PetWashNum
        {
            get
            {
                return MonoSingleton<UniData>.Instance.PetWashNum;
            }
        }

        public int ChangeNamePrice
        {
            get
            {
                return MonoSingleton<UniData>.Instance.ChangeNamePrice;
            }
        }

        public float PVPDefenceHPBonus
        {
            get
            {
                return MonoSingleton<UniData>.Instance.PVPDefenceHPBonus;
            }
        }

        public override void InitLocalData()
        {
            // Enum.Parse throws ArgumentException on an unknown attribute name, and Dictionary.Add
            // throws on a duplicate key, so one bad or repeated row stops loading. Calling
            // InitLocalData a second time throws for the same reason.
            LocalData.Instance.AttriPointDataList.ForEach(apData => AttriPointDic.Add((SLAttri)Enum.Parse(typeof(SLAttri), apData.SLAttriName), apData.Point));
            LocalData.Instance.AttriCovertDataList.ForEach(acData => AttriConvertTable.Add(acData.FLAttriName, acData));
            LocalData.Instance.SkillLevelUpList.ForEach(sluhData => SkillLevelUpDic.Add(sluhData.Level, sluhData.Cost));
            LocalData.Instance.LevelUpDataList.ForEach(lvlupData => LevelUpDic.Add(lvlupData.CurLevel, lvlupData.ExpNeed));
            LocalData.Instance.EnlargeBagDataList.ForEach(ebData => EnlargeBagCost.Add(ebData.CurCapacity, ebData.DiamondCost));

            foreach (RefreshTimesPriceData data in LocalData.Instance.RefreshTimesPriceList)
            {
                // Rows whose type has no case below are skipped; a PurchaseType string that is not
                // a PurchaseTimesType name throws.
                switch ((PurchaseTimesType)Enum.Parse(typeof(PurchaseTimesType), data.PurchaseType))
                {
                    case PurchaseTimesType.Dungeon:
                        DungeonTimesPriceDic.Add(data.PurchaseTime, data.Price);
                        break;

                    case PurchaseTimesType.Stage:
                        StageTimesPriceDic.Add(data.PurchaseTime, data.Price);
                        break;

                    case PurchaseTimesType.Pvp:
                        PvpTimesPriceDic.Add(data.PurchaseTime, data.Price);
                        break;

                    case PurchaseTimesType.BlackStore:
                        BlackStoreTimesPriceDic.Add(data.PurchaseTime, data.Price);
                        break;

                    case PurchaseTimesType.Build:
                        BuildTimesPriceDic.Add(data.PurchaseTime, data.Price);
                        break;

                    case PurchaseTimesType.FastFight:
                        FastFightTimesPriceDic.Add(data.PurchaseTime, data.Price);
                        break;

                    case PurchaseTimesType.PurchaseGold:
                        GoldPurchaseTimesPriceDic.Add(data.PurchaseTime, data.Price);
                        break;

                    case PurchaseTimesType.PetDrawing:
                        PetDrawingTimesPriceDic.Add(data.PurchaseTime, data.Price);
                        break;

                    case PurchaseTimesType.GuildTask:
                        GuildTaskRefreshPriceDic.Add(data.PurchaseTime, data.Price);
                        break;

                    case PurchaseTimesType.GuildStore:
                        GuildStoreRefreshPriceDic.Add(data.PurchaseTime, data.Price);
                        break;
                }
            }
        }

        /// <summary>
        /// 根据次数线性消费计算获得钻石需求
        /// </summary>
        /// <param name="priceDic"></param>
        /// <param name="currentTime"></param>
        /// <returns></returns>
        public int GetTimesDiamondPrice(Dictionary<int, int> priceDic, int currentTime)
        {
            // A null or empty table yields the sentinel 99999999 instead of throwing.
            if (priceDic == null || priceDic.Count == 0)
            {
                return 99999999;
            }
            // Counts beyond the table reuse the entry keyed by the table size: with keys 1 to 5,
            // currentTime 7 returns the price for 5. This requires keys to run from 1 to Count;
            // otherwise the fallback indexer throws KeyNotFoundException.
            if (priceDic.ContainsKey(currentTime))
                return priceDic[currentTime];
            else
                return priceDic[priceDic.Count];
        }
    }
}
