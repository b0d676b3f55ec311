/*
 * One genius: fixed table values plus the current hero's level and equipped flag. The GeniusData
 * constructor builds the catalogue entries that GeniusManager keeps. The GeniusSaveData
 * constructor copies a catalogue entry by ID and applies the saved level and equip state.
 * CurrentLevel drives the bonus, fight power, fragment cost and unlock state, using
 * GeniusManager's quality tables. Unlock and LevelUp spend the hero's fragments, change the level
 * and save the hero's genius data; LevelUp also raises events and triggers a genius fight-power
 * refresh.
 */
using IxdeZo.DataInterface;
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp]
    [Hotfix]
    public class GeniusInfo : IGeniusData
    {
        public string SourcesString;
        public int RequestNum;
        public int GiftNum;
        public int GuildGoldGet;
        /// <summary>
        /// Each catalogue entry gets its own list, but the save-data constructor and GetCopy share
        /// the catalogue entry's list.
        /// </summary>
        public List<GeniusSourceType> SourceList = new List<GeniusSourceType>();

        public GeniusInfo(GeniusData geData)
        {
            Name = geData.NameString;
            Id = geData.ID;
            // Enum.Parse throws ArgumentException when NameType or GeniusOccupationType is not a
            // member name.
            TheGeniusType = (GeniusType)Enum.Parse(typeof(GeniusType), geData.NameType);
            //!!! GeniusType 与 你 要 显 示 的 字符串 （如 geniusName）没 有 任 何 关系 !!!
            GeniusOccupationType = (GeniusOccupationType)Enum.Parse(typeof(GeniusOccupationType), geData.GeniusOccupationType);
            BonusBaseValue = geData.EffectValue;
            BonusDeltaValue = geData.DevelopValue;
            QualityLevel = geData.QualityLevel;
            InitLevel = geData.InitLevel;
            GeniusBaseDes = geData.EffectString;
            GoldPrice = geData.GoldPrice;
            DiamondPrice = geData.DiamondPrice;
            ChangeFragNum = geData.ChangeFragNum;
            Weight = geData.Weight;
            CommonDescribe = geData.CommonDescribe;
            FirstOccurStage = geData.FirstOccurStage;
            SourcesString = geData.SourcesString;
            SourceList.Clear();
            RequestNum = geData.RequestNum;
            GiftNum = geData.GiftNum;
            GuildGoldGet = geData.GuildGoldGet;
            // Every comma-separated token must parse as a GeniusSourceType. An empty SourcesString
            // yields one empty token, which Enum.Parse rejects.
            string[] strArray = SourcesString.Split(',');
            foreach (string s in strArray)
            {
                SourceList.Add((GeniusSourceType)Enum.Parse(typeof(GeniusSourceType), s));
            }
        }

        public GeniusInfo(GeniusSaveData geSaveData)
        {
            // Requires GeniusManager.InitLocalData to have filled AllGeniusList. If no entry has
            // the saved ID, Find returns null and the next line throws NullReferenceException.
            GeniusInfo geInfo = Singleton<GeniusManager>.Instance.AllGeniusList.Find(delegate (GeniusInfo info)
            {
                return info.Id == geSaveData.ID;
            });

            Name = geInfo.Name;
            Id = geInfo.Id;
            //!!! GeniusType 与 你 要 显 示 的 字符串 （如 geniusName）没 有 任 何 关系 !!!
            BonusBaseValue = geInfo.BonusBaseValue;
            BonusDeltaValue = geInfo.BonusDeltaValue;
            TheGeniusType = geInfo.TheGeniusType;
            QualityLevel = geInfo.QualityLevel;
            InitLevel = geInfo.InitLevel;
            GeniusBaseDes = geInfo.GeniusBaseDes;
            GoldPrice = geInfo.GoldPrice;
            DiamondPrice = geInfo.DiamondPrice;
            ChangeFragNum = geInfo.ChangeFragNum;
            Weight = geInfo.Weight;
            CommonDescribe = geInfo.CommonDescribe;
            FirstOccurStage = geInfo.FirstOccurStage;
            SourcesString = geInfo.SourcesString;
            // The list reference is shared with the catalogue entry, not copied.
            SourceList = geInfo.SourceList;
            RequestNum = geInfo.RequestNum;
            GiftNum = geInfo.GiftNum;
            GuildGoldGet = geInfo.GuildGoldGet;
            GeniusOccupationType = geInfo.GeniusOccupationType;

            // Only the level and equip flag come from the save record; IsUnlocked is derived from
            // CurrentLevel, so the saved IsUnlocked is not read.
            CurrentLevel = geSaveData.CurLevel;
            isEquiped = geSaveData.IsEquiped;
        }

        public GeniusType GeniusType
        {
            get
            {
                return this.TheGeniusType;
            }
        }

        public string GeniusName
        {
            get
            {
                return this.Name;
            }
        }

        /// <summary>
        /// Exposes the level-scaled BonusFinalValue, not the base value.
        /// </summary>
        public float GeniusValue
        {
            get
            {
                return this.BonusFinalValue;
            }
        }


        public string Name
        {
            get;
            private set;
        }

        public int Id
        {
            get;
            private set;
        }

        public GeniusOccupationType GeniusOccupationType
        {
            get;
            private set;
        }

        /// <summary>
        /// 天赋基本加成描述
        /// </summary>
        public string GeniusBaseDes
        {
            get;
            private set;
        }

        /// <summary>
        /// 天赋当前加成描述
        /// </summary>
        public string GeniusDisplayDes
        {
            get
            {
                // The two convert types fill two placeholders with 2× and 3× the final value as
                // percentages; a final value of 0.05 gives "10%" and "15%". MasterCollect prints
                // the raw value with one decimal; every other type prints one percentage, e.g.
                // 0.12 → "12%".
                if (this.TheGeniusType == IxdeZo.Data.GeniusType.MagicGuardConvert || this.TheGeniusType == IxdeZo.Data.GeniusType.PhysicalDefenceConvert)
                {
                    string tempStr = GeniusBaseDes.Replace("#value1#", (this.BonusFinalValue * 2).ToString("0%"));
                    return tempStr.Replace("#value2#", (this.BonusFinalValue * 3).ToString("0%"));
                }
                else if (this.TheGeniusType == IxdeZo.Data.GeniusType.MasterCollect)
                {
                    return GeniusBaseDes.Replace("#value#", this.BonusFinalValue.ToString("0.0"));
                }
                else
                {
                    return GeniusBaseDes.Replace("#value#", this.BonusFinalValue.ToString("0%"));
                }
            }
        }

        public GeniusType TheGeniusType
        {
            get;
            private set;
        }

        /// <summary>
        /// 天赋战斗力
        /// </summary>
        public int GeniusFightPower
        {
            get
            {
                // Level times the per-quality value; e.g. level 3 with a table value of 40 gives
                // 120. It is 0 while locked, and it throws KeyNotFoundException if the quality has
                // no table row.
                return CurrentLevel * Singleton<GeniusManager>.Instance.GeniusFightPowerDic[QualityLevel];
            }
        }

        /// <summary>
        /// 效果基础值
        /// </summary>
        public float BonusBaseValue
        {
            get;
            private set;
        }

        /// <summary>
        /// 效果增加(在不同的天赋星级下)
        /// </summary>
        public float BonusDeltaValue
        {
            get;
            private set;
        }

        /// <summary>
        /// 天赋星级id
        /// </summary>
        public int QualityLevel
        {
            get;
            private set;
        }

        /// <summary>
        /// 激活等级（开启时的初始等级）
        /// </summary>
        public int InitLevel
        {
            get;
            private set;
        }

        /// <summary>
        /// 开启的金币价格
        /// </summary>
        public int GoldPrice
        {
            get;
            private set;
        }

        /// <summary>
        /// 开启的砖石价格
        /// </summary>
        public int DiamondPrice
        {
            get;
            private set;
        }

        /// <summary>
        /// 按表面价值替换碎片需要数量
        /// </summary>
        public int ChangeFragNum
        {
            get;
            private set;
        }

        /// <summary>
        /// 天赋权重
        /// </summary>
        public int Weight
        {
            get;
            private set;
        }

        /// <summary>
        /// 通用描述，供GM传奇界面使用
        /// </summary>
        public string CommonDescribe
        {
            get;
            private set;
        }

        public int FirstOccurStage
        {
            get;
            private set;
        }

        /// <summary>
        /// 保存的数据
        /// </summary>
        /// <returns></returns>
        public GeniusSaveData GetSaveData()
        {
            GeniusSaveData geSaveData = new GeniusSaveData();
            geSaveData.ID = Id;
            geSaveData.CurLevel = CurrentLevel;
            geSaveData.IsEquiped = isEquiped;
            geSaveData.IsUnlocked = IsUnlocked;
            return geSaveData;
        }


        /// <summary>
        /// Shallow copy: fields are duplicated, but SourceList is still the same list object.
        /// </summary>
        public GeniusInfo GetCopy()
        {
            return (GeniusInfo)this.MemberwiseClone();
        }

        /// <summary>
        /// 当前等级
        /// </summary>
        public int CurrentLevel
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool IsUnlocked
        {
            get
            {
                // Level 0 means locked; Unlock sets the level to InitLevel.
                return CurrentLevel > 0;
            }
        }

        private bool isEquiped;
        /// <summary>
        /// 是否装备在插槽上
        /// </summary>
        public bool IsEquiped
        {
            get
            {
                return isEquiped;
            }

            set
            {
                isEquiped = value;
            }
        }


        /// <summary>
        /// 最终加成力值
        /// </summary>
        public float BonusFinalValue
        {
            get
            {
                // Equals the base value at level 1 and adds one delta per further level. Base 0.05
                // with delta 0.01 at level 4 gives 0.08; at level 0 it would be base minus delta.
                return BonusBaseValue + (CurrentLevel - 1) * BonusDeltaValue;
            }
        }

        /// <summary>
        /// 升级或解锁下一等级所需碎片
        /// </summary>
        public int unlockNextLevelHonour
        {
            get
            {
                // Returns -1 at max level. Uses equality, so a level above the table maximum falls
                // through to the cost lookup.
                if (CurrentLevel == Singleton<GeniusManager>.Instance.GetGeniusMaxLevel(QualityLevel))
                    return -1;

                // Unlocking pays all levels below InitLevel at once. With InitLevel 2, the costs
                // for levels 0 and 1 are summed.
                if (CurrentLevel == 0)
                {
                    int num = 0;
                    for (int i = 0; i < InitLevel; i++)
                        num += Singleton<GeniusManager>.Instance.GetGeniusUpgradeNum(QualityLevel, i);
                    return num;
                }
                else
                    return Singleton<GeniusManager>.Instance.GetGeniusUpgradeNum(QualityLevel, CurrentLevel);
            }
        }

        /// <summary>
        /// 是否已经到最大等级
        /// </summary>
        public bool ReachMaxLevel
        {
            get
            {
                // Uses >=, unlike the equality check in unlockNextLevelHonour.
                return CurrentLevel >= Singleton<GeniusManager>.Instance.GetGeniusMaxLevel(QualityLevel);
            }
        }

        /// <summary>
        /// 碎片是否已经足够升级
        /// </summary>
        public bool IsLevelUpAvailable
        {
            get
            {
                // At max level the cost is -1, so the fragment comparison always passes; the
                // !ReachMaxLevel check is what blocks level-up there.
                return User.Me.CurHero.GeniusFragList[Id] >= unlockNextLevelHonour && !ReachMaxLevel;
            }
        }

        /// <summary>
        /// 解锁
        /// </summary>
        public void Unlock()
        {
            // The cost must be read before CurrentLevel changes, because unlockNextLevelHonour
            // depends on it. Unlock raises no level-up events and no fight-power refresh.
            User.Me.CurHero.ExpendGeniusFrag(Id, unlockNextLevelHonour);
            CurrentLevel = InitLevel;
            User.Me.CurHero.SaveGeniusData();
            MonoSingleton<ServerManager>.Instance.UserBehavior("解锁天赋", "天赋ID:" + Id);
        }

        /// <summary>
        /// 升级
        /// </summary>
        public void LevelUp()
        {
            // Fragments are spent before the increment for the same reason. The "Genius" key then
            // makes FightPowerAccountManager recompute only genius power and announce the
            // difference.
            User.Me.CurHero.ExpendGeniusFrag(Id, unlockNextLevelHonour);
            ++CurrentLevel;
            Singleton<UserDataEventManager>.Instance.OnValueChange(this, this, "GeniusLevelUp");
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, Singleton<GeniusManager>.Instance.GetTaskData(), "Task_GeniusLevelUp");
            Singleton<FightPowerAccountManager>.Instance.UIResponceOnValueChange(null, null, "Genius");
            User.Me.CurHero.SaveGeniusData();
            MonoSingleton<ServerManager>.Instance.UserBehavior("升级天赋", "天赋ID:" + Id + " 升级后等级:" + CurrentLevel);
        }

        /// <summary>
        /// 仅用于成就界面显示
        /// </summary>
        public void AddCurrentLevelForShow()
        {
            // Changes the real CurrentLevel without spending or saving. Doing this on a catalogue
            // or hero instance, rather than a GetCopy copy, also changes that instance's bonus and
            // costs.
            ++CurrentLevel;
        }

        /// <summary>
        /// No range check, save or event; derived values simply follow the new level.
        /// </summary>
        public void SetCurrentLevel(int level)
        {
            CurrentLevel = level;
        }
    }
}
