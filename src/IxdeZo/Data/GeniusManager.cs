/*
 * Holds the genius catalogue built from LocalData and answers queries on it: lookup by ID, max
 * level and fragment cost per quality, the equipped geniuses' fight power, and weighted random
 * picks. InitLocalData must run before lookups or picks. It clears and rebuilds the catalogue, the
 * quality-to-power table and the physical and magic special pools. Random picks pass RandomObject
 * lists to RandomHelper.GetRandomList and map the chosen ID back to a catalogue entry. GetTaskData
 * counts the hero's unlocked geniuses per level threshold.
 */
using IxdeZo.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp]
    [Hotfix]
    public class GeniusManager : Singleton<GeniusManager>
    {
        public List<GeniusInfo> AllGeniusList = new List<GeniusInfo>();

        /// <summary>
        /// Special pools hold only entries with positive weight; the SuperGeniusId lists below hold
        /// every ID from LocalData, including zero-weight ones.
        /// </summary>
        public List<RandomObject> PhysicalSR = new List<RandomObject>();
        public List<RandomObject> MagicSR = new List<RandomObject>();

        public List<int> PhysicalSuperGeniusId = new List<int>();
        public List<int> MagicSuperGeniusId = new List<int>();

        /// <summary>
        /// Quality level → fight power per genius level, read by GeniusInfo.GeniusFightPower.
        /// </summary>
        public Dictionary<int, int> GeniusFightPowerDic = new Dictionary<int, int>();

        public int GetCurrentGeniusFightPower()
        {
            int geniusFp = 0;
            // Sums over the hero's slot entries, skipping slots whose value is null (no genius
            // equipped).
            foreach (var v in User.Me.CurHero.GeniusSlotInfo)
            {
                if (v.Value != null)
                {
                    geniusFp += v.Value.GeniusFightPower;
                }
            }
            return geniusFp;
        }

        /// <summary>
        /// 刷新天赋基础属性（实时更新天赋数据细节用）
        /// </summary>
        public override void InitLocalData()
        {
            // All cached tables are cleared here before being rebuilt from local data.
            AllGeniusList.Clear();
            GeniusFightPowerDic.Clear();
            PhysicalSR.Clear();
            MagicSR.Clear();
            PhysicalSuperGeniusId.Clear();
            MagicSuperGeniusId.Clear();

            foreach (GeniusData geData in MonoSingleton<LocalData>.Instance.GeniusDataList)
            {
                // Each table row becomes a fresh GeniusInfo with CurrentLevel 0; hero-specific
                // copies come from the save-data constructor.
                GeniusInfo newGenius = new GeniusInfo(geData);
                AllGeniusList.Add(newGenius);
            }

            MonoSingleton<LocalData>.Instance.GeniusPowerList.ForEach(delegate (GeniusPowerData t)
            {
                // Dictionary.Add throws ArgumentException if two rows share a QualityLevel.
                GeniusFightPowerDic.Add(t.QualityLevel, t.Value);
            });


            foreach (RandomObject ro in MonoSingleton<LocalData>.Instance.PhysicalSR)
            {
                PhysicalSuperGeniusId.Add(ro.Id);
                if (ro.Weight > 0)
                    PhysicalSR.Add(ro);
            }

            foreach (RandomObject ro in MonoSingleton<LocalData>.Instance.MagicSR)
            {
                MagicSuperGeniusId.Add(ro.Id);
                if (ro.Weight > 0)
                    MagicSR.Add(ro);
            }

        }

        /// <summary>
        /// The max level is the number of upgrade rows for that quality; 5 rows means max level 5.
        /// A quality with no rows gives 0, so even a locked genius counts as maxed.
        /// </summary>
        public int GetGeniusMaxLevel(int quality)
        {
            return MonoSingleton<LocalData>.Instance.GeniusUpgradeDataList.FindAll(delegate (GeniusUpgradeData t)
            {
                return t.Quality == quality;
            }).Count;
        }

        /// <summary>
        /// 根据Id获取对应孔类实例
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public GeniusInfo GetGeniusInfoById(int id)
        {
            // Returns null when no genius has the ID.
            return AllGeniusList.Find(delegate (GeniusInfo g)
            {
                return g.Id == id;
            });
        }

        /// <summary>
        /// 根据星级和等级获取对应碎片需求
        /// </summary>
        /// <param name="qualityNum"></param>最低2
        /// <param name="level"></param>最低1
        /// <returns></returns>
        public int GetGeniusUpgradeNum(int qualityNum, int level)
        {
            // If no row matches both quality and level, Find returns null and reading FragNeed
            // throws NullReferenceException.
            return MonoSingleton<LocalData>.Instance.GeniusUpgradeDataList.Find(delegate (GeniusUpgradeData t)
            {
                return t.Quality == qualityNum && t.Level == level;
            }).FragNeed;
        }

        /// <summary>
        /// 获得一个随机天赋
        /// </summary>
        /// <returns></returns>
        public GeniusInfo GetRandomGenius()
        {
            // Zero-weight geniuses are excluded, so they can never be drawn here.
            List<RandomObject> tempList = new List<RandomObject>();

            for (int n = 0; n < AllGeniusList.Count; n++)
            {
                RandomObject ro = new RandomObject();
                ro.Id = AllGeniusList[n].Id;
                ro.Weight = AllGeniusList[n].Weight;
                if (ro.Weight > 0)
                    tempList.Add(ro);
            }

            int randomIndex = RandomHelper.GetRandomList(tempList, 1)[0].Id;

            return GetGeniusInfoById(randomIndex);
        }

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so rate runs from 1 to
        /// allWeight−1. With luckWeight 0, rate is always below 1000 and the normal pool is used.
        /// With luckWeight 500, rates 1000–1499 (500 of 1499 values) pick from the special pool.
        /// </summary>
        public GeniusInfo GetRandomGenius(HeroType type, int luckWeight)
        {
            int NGeniusPro = 1000;
            int allWeight = NGeniusPro + luckWeight;
            int rate = UnityEngine.Random.Range(1, allWeight);

            if (rate < NGeniusPro)
            {
                return GetRandomGenius();
            }
            else
            {
                // Archer and Warrior use the physical pool; every other hero type uses the magic
                // pool.
                if (type == HeroType.Archer || type == HeroType.Warrior)
                {
                    int noGeniusIndex = RandomHelper.GetRandomList(PhysicalSR, 1)[0].Id;
                    return GetGeniusInfoById(noGeniusIndex);
                }
                else
                {
                    int noGeniusIndex = RandomHelper.GetRandomList(MagicSR, 1)[0].Id;
                    return GetGeniusInfoById(noGeniusIndex);
                }
            }
        }

        /// <summary>
        /// 获得一个随机天赋
        /// </summary>
        /// <returns></returns>
        public GeniusInfo GetRandomGenius(int qualityLevel)
        {
            List<RandomObject> tempList = new List<RandomObject>();

            for (int n = 0; n < AllGeniusList.Count; n++)
            {
                RandomObject ro = new RandomObject();
                ro.Id = AllGeniusList[n].Id;
                ro.Weight = AllGeniusList[n].Weight;
                // Keeps only geniuses at or above the given quality level.
                if (ro.Weight > 0 && AllGeniusList[n].QualityLevel >= qualityLevel)
                    tempList.Add(ro);
            }

            int randomIndex = RandomHelper.GetRandomList(tempList, 1)[0].Id;

            return GetGeniusInfoById(randomIndex);
        }

        /// <summary>
        /// 获得一个随机天赋 -- 指定天赋类型，目前是战士或者弓箭手
        /// </summary>
        /// <returns></returns>
        public GeniusInfo GetRandomGenius(int qualityLevel, GeniusOccupationType type)
        {
            List<RandomObject> tempList = new List<RandomObject>();

            for (int n = 0; n < AllGeniusList.Count; n++)
            {
                RandomObject ro = new RandomObject();
                ro.Id = AllGeniusList[n].Id;
                ro.Weight = AllGeniusList[n].Weight;
                if (ro.Weight > 0 && AllGeniusList[n].QualityLevel >= qualityLevel)
                    if (AllGeniusList[n].GeniusOccupationType == GeniusOccupationType.Universe || AllGeniusList[n].GeniusOccupationType == type)
                        tempList.Add(ro);
            }

            int randomIndex = RandomHelper.GetRandomList(tempList, 1)[0].Id;

            return GetGeniusInfoById(randomIndex);
        }

        public GeniusInfo GetPhysicalFirstGenius()
        {
            // Uses LocalData's list directly, with no weight filtering here.
            List<RandomObject> tempList = MonoSingleton<LocalData>.Instance.PhysicalFirstList;

            int randomIndex = RandomHelper.GetRandomList(tempList, 1)[0].Id;

            return GetGeniusInfoById(randomIndex);
        }

        public GeniusInfo GetMagicFirstGenius()
        {
            List<RandomObject> tempList = MonoSingleton<LocalData>.Instance.MagicFirstList;

            int randomIndex = RandomHelper.GetRandomList(tempList, 1)[0].Id;

            return GetGeniusInfoById(randomIndex);
        }

        /// <summary>
        /// 获取天赋任务数据 <星级，个数>
        /// </summary>
        public MultiTaskData GetTaskData()
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();

            // Entry k (1 to 6) counts unlocked geniuses with CurrentLevel ≥ k. Levels 1, 3 and 3
            // give {1:3, 2:2, 3:2, 4:0, 5:0, 6:0}. Levels above 6 are counted only up to key 6.
            List<GeniusInfo> uList = User.Me.CurHero.GeniusList.FindAll(delegate (GeniusInfo t)
            {
                return t.IsUnlocked;
            });

            for (int i = 0; i < 6; i++)
            {
                dic.Add(i + 1, uList.FindAll(
                    delegate (GeniusInfo t)
                    {
                        return t.CurrentLevel > i;
                    }).Count
                    );
            }

            MultiTaskData mtask = new MultiTaskData();
            mtask.ValueDic = dic;
            return mtask;
        }

    }
}
