/*
 * Plain data holders for the guild feature. The Serializable classes in the FromJson region mirror
 * configuration rows for tech levels, common settings, boss damage rewards, attendance rewards,
 * rank rewards and encourage costs. The other classes hold runtime guild state. GuildStatusInfo is
 * the aggregate: it owns the basic show data, the member and log lists, and the donate, gift, boss
 * and tech sub-records. GuildMemberInfo builds itself from one LitJson member record, and
 * GuildTechItemData takes one of the two bonus/cost column pairs of a GuildTechSetting, chosen by
 * bonus type. The tech bonus getters sum purchased items whose level does not exceed the current
 * guild level, reading through the GuildDataManager singleton.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    #region FromJson
    /// <summary>
    /// One tech row per level with two bonus columns. GuildTechItemData reads the first pair for HP
    /// items and the second pair for any other type, so its constructor never reads the bonus type
    /// strings stored here.
    /// </summary>
    [Serializable]
    public class GuildTechSetting
    {
        public int level;

        public string bonus1Type;
        public float value1;
        public float cost1;

        public string bonus2Type;
        public float value2;
        public float cost2;
    }

    [Serializable]
    public class GuildCommonSetting
    {
        public string ValueDescribe;
        public float GetValue1;
        public float GetValue2;
        public float CostValue;
    }

    [Serializable]
    public class GuildBossTotalDamageRewardData
    {
        public int ID;
        public int DamageValue;
        public string PrizeType1;
        public int PrizeValue1;
        public int PrizeID1;
        public string PrizeType2;
        public int PrizeValue2;
        public int PrizeID2;
        public string PrizeType3;
        public int PrizeValue3;
        public int PrizeID3;
    }

    [Serializable]
    public class GuildBossAttendRewardData
    {
        public int RewardID;
        public int NeedValue;
        public string PrizeType1;
        public int PrizeValue1;
        public int PrizeID1;
        public string PrizeType2;
        public int PrizeValue2;
        public int PrizeID2;
        public string PrizeType3;
        public int PrizeValue3;
        public int PrizeID3;
    }

    [Serializable]
    public class EncourageCostData
    {
        /// <summary>
        /// 当前鼓舞次数
        /// </summary>
        public int CurEncourageTime;

        /// <summary>
        /// 当前需要鼓舞所需的钻石
        /// </summary>
        public int CurCost;
    }

    [Serializable]
    public class GuildBossRankRewardData
    {
        public int ID;
        public string Rank;
        public string RewardType1;
        public int RewardNum1;
        public int RewardID1;
        public string RewardType2;
        public int RewardNum2;
        public int RewardID2;
    }

    #endregion

    #region FakeClasses

    /// <summary>
    /// A flat snapshot of guild membership and tech bonuses. Unlike GuildTechInfo, the bonus values
    /// here are plain stored fields rather than computed getters, so they stay as set until
    /// assigned again.
    /// </summary>
    public class SimpleGuildData
    {
        public int GuildLevel = 0;
        public bool IsInGuild = false;
        public string GuildName;
        public int GuildIconID = 0;
        public int HPTechLevel = 0;
        public int DMGTechLevel = 0;
        public float HPbonusValue = 0;
        public float DMGbonusValue = 0;
    }

    public class GuildCommonSaveData
    {
        public int MyGuildGold = 0;
    }

    /// <summary>
    /// Claim records for boss rewards: one flag for the rank prize, plus one RewardSaveData entry
    /// per total-damage prize or kill prize.
    /// </summary>
    public class GuildBossRewardSaveData
    {
        public bool GuildRankPrizeRecord = false;
        public List<RewardSaveData> BossTotalDamagePrizeRecordList = new List<RewardSaveData>();
        public List<RewardSaveData> BossKillPrizeRecordList = new List<RewardSaveData>();
    }

    public class RewardSaveData
    {
        public bool IsGet = false;
        public int PriceId = 0;
    }


    /// <summary>
    /// Extends the PvP summary with guild role, last offline time and boss damage. The constructor
    /// overwrites GuildBossDamage from the record, so its default of 100 does not survive
    /// construction, while damageRank keeps 1 until assigned.
    /// </summary>
    public class GuildMemberInfo : PvpSimpleInfo
    {
        public GuildAuthor MemberAuthor;
        public DateTime OffLineTime;
        public int GuildBossDamage = 100;
        public int damageRank = 1;

        /// <summary>
        /// Each key is read through ToString and then parsed. A numeric field that is not a plain
        /// integer makes int.Parse throw FormatException, and an unknown HeroType or MemberAuthor
        /// name makes Enum.Parse throw ArgumentException, so the member is not built. Genius slots
        /// are refreshed from the same record before the guild-specific fields are read.
        /// </summary>
        public GuildMemberInfo(LitJson.JsonData eachmemberdata) : base()
        {
            HeroUUID = (ObscuredString)eachmemberdata["HeroUUID"].ToString();
            FightPower = int.Parse(eachmemberdata["Power"].ToString());
            UserHeroName = (ObscuredString)eachmemberdata["Name"].ToString();
            HeroType = (HeroType)Enum.Parse(typeof(HeroType), eachmemberdata["HeroType"].ToString());
            CurLevel = int.Parse(eachmemberdata["CurLevel"].ToString());
            CardType = int.Parse(eachmemberdata["CardType"].ToString());
            Privilege = int.Parse(eachmemberdata["Privilege"].ToString());
            upgradeLevel = int.Parse(eachmemberdata["UpgradeLevel"].ToString());
            RefreshGeniusSlot(eachmemberdata);
            MemberAuthor = (GuildAuthor)Enum.Parse(typeof(GuildAuthor), eachmemberdata["MemberAuthor"].ToString());
            OffLineTime = TimeHelper.TimeStampToDateTime(eachmemberdata["OfflineTime"].ToString());

            GuildBossDamage = int.Parse(eachmemberdata["GuildBossDamage"].ToString());
        }
    }


    public class GeniusGiftRequestData
    {
        public int RequestID;
        public int GeniusID;
        public int CurNumber;
        public int TotalNeedNumber;
        public string MemberName;
        public string MemberUUID;
        public int MyGiftTimeRemain;
    }

    public class GuildCommonLogData
    {
        public string Name;
        public GuildCommonAction Action;
    }

    public class GuildDonateLogData
    {
        public string Name;
        public int DonateLevel;
    }

    /// <summary>
    /// Aggregate of what is known about the player's current guild. The parameterless constructor
    /// leaves IsInGuild false and every sub-record freshly empty, which stands for having no guild.
    /// </summary>
    public class GuildStatusInfo
    {
        public bool IsInGuild = false;
        public int CurrentGuildEXP = 0;
        public int EXPNeeded = 0;
        public string GuildLeaderName;
        public string GuildDes;
        public GuildAuthor MyAuthor;

        public GuildShowData BasicGuildData = new GuildShowData();
        public List<GuildMemberInfo> GuildMemberList = new List<GuildMemberInfo>();
        public List<GuildCommonLogData> GuildLogList = new List<GuildCommonLogData>();
        public GuildDonateInfo DonateInfo = new GuildDonateInfo();
        public GuildGiftInfo GiftInfo = new GuildGiftInfo();
        public GuildBossModuleInfo BossInfo = new GuildBossModuleInfo();
        public GuildTechInfo TechInfo = new GuildTechInfo();

        /// <summary>
        /// True only when BasicGuildData.GuildLevel equals exactly 10.
        /// </summary>
        public bool IsMaxLevel
        {
            get { return (BasicGuildData.GuildLevel == 10); }
        }


        /// <summary>
        /// Membership is derived from the guild ID: an ID of 0 marks the player as outside any
        /// guild, yet the other values are still stored. sd must be non-null because its GuildID is
        /// read at once. The donate, gift and boss records keep their fresh defaults, while
        /// TechInfo takes the passed object.
        /// </summary>
        public GuildStatusInfo(GuildShowData sd, int currentEXP, int needEXP, string leaderName, GuildAuthor myauthor, string des, GuildTechInfo techinfo)
        {
            BasicGuildData = sd;
            IsInGuild = true;
            if (sd.GuildID == 0)
            {
                IsInGuild = false;
            }
            CurrentGuildEXP = currentEXP;
            EXPNeeded = needEXP;
            GuildLeaderName = leaderName;
            MyAuthor = myauthor;
            GuildDes = des;
            GuildMemberList.Clear();
            GuildLogList.Clear();
            TechInfo = techinfo;
        }

        public GuildStatusInfo() { }
    }

    /// <summary>
    /// Display summary of one guild; a GuildID of 0 is what GuildStatusInfo treats as no guild. In
    /// the constructor, the power parameter becomes EntryPowerNeeded, and curmaxmember comes before
    /// entry in the parameter order, so callers must follow the signature rather than the field
    /// order.
    /// </summary>
    public class GuildShowData
    {
        public string GuildName;
        public int GuildIconID = 0;
        public int GuildLevel = 0;
        public int GuildRank = 0;
        public int GuildTotalPower = 0;
        public int EntryPowerNeeded = 0;
        public TermsOfEntry EntryTerm;
        public int CurMemberCount = 0;
        public int CurMaxMember = 0;
        public int GuildID = 0;

        public GuildShowData(string name, int iconID, int level, int rank, int totalPower,
            int power, int membercount, int curmaxmember, TermsOfEntry entry, int ID)
        {
            GuildName = name;
            GuildIconID = iconID;
            GuildLevel = level;
            GuildRank = rank;
            GuildTotalPower = totalPower;
            EntryPowerNeeded = power;
            CurMemberCount = membercount;
            EntryTerm = entry;
            CurMaxMember = curmaxmember;
            GuildID = ID;
        }

        public GuildShowData() { }
    }

    public class GuildDonateInfo
    {
        public int MyDonateLevelToday;
        public int RemainChance;
        public List<GuildDonateLogData> DonateLogDataList = new List<GuildDonateLogData>();
    }

    public class GuildGiftInfo
    {
        public int RequestChanceRemain;
        public List<GeniusGiftRequestData> RequestList = new List<GeniusGiftRequestData>();
    }

    public class GuildBossSimpleData
    {
        public int BossID;
        public float HPRemain;
        public bool IsDefeated;
    }

    public class GuildBossGuildRankShowData
    {
        public int GuildRank;
        public int GuildIconID;
        public string GuildName;
        public int GuildLevel;
        public int TotalPower;
        public double TotalDMG;
    }

    /// <summary>
    /// Boss fight availability defaults to true, so a fresh record allows fighting until something
    /// sets it false.
    /// </summary>
    public class GuildBossModuleInfo
    {
        public bool IsGuildBossFightAvailable = true;
        public double MyGuildTotalDamage = 0;
        public int ChallengeChanceRemain = 0;
        public List<GuildBossSimpleData> GuildBossDataList = new List<GuildBossSimpleData>();
        public List<GuildBossGuildRankShowData> GuildRankDataList = new List<GuildBossGuildRankShowData>();
        public double TotalDamage = 0;
        public int EncourageCount = 0;
    }


    public class GuildTechInfo
    {
        public int myHPTechLevel = 0;
        public int myDMGTechLevel = 0;
        public List<GuildTechItemData> HPTechDataList = new List<GuildTechItemData>();
        public List<GuildTechItemData> DMGTechDataList = new List<GuildTechItemData>();

        /// <summary>
        /// Sums value over the HP items of the GuildDataManager's current status, not this
        /// instance's own list. An item counts only when it is purchased and its techLevel is at
        /// most the current guild level. Example: purchased items at levels 1, 2 and 3 with values
        /// 0.05, 0.05 and 0.1 in a level 2 guild give 0.1. The empty-list check returns 0, which is
        /// what the loop would also give.
        /// </summary>
        public float HPbonusValue
        {
            get
            {
                if (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.TechInfo.HPTechDataList.Count == 0)
                {
                    return 0;
                }

                float bonus = 0;

                foreach (var data in Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.TechInfo.HPTechDataList)
                {
                    if (data.isPurchased && data.techLevel <= Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BasicGuildData.GuildLevel)
                    {
                        bonus += data.value;
                    }
                }
                return bonus;
            }
        }

        /// <summary>
        /// Same rule as HPbonusValue, applied to the damage list of the manager's current status: a
        /// purchased item above the guild level adds nothing.
        /// </summary>
        public float DMGbonusValue
        {
            get
            {
                if (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.TechInfo.DMGTechDataList.Count == 0)
                {
                    return 0;
                }

                float bonus = 0;

                foreach (var data in Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.TechInfo.DMGTechDataList)
                {
                    if (data.isPurchased && data.techLevel <= Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BasicGuildData.GuildLevel)
                    {
                        bonus += data.value;
                    }
                }
                return bonus;
            }
        }
    }

    public class GuildTechItemData
    {
        public int techLevel = 0;
        public GuildTechBonusType bonusType;
        public float value = 0;
        public int costGold = 0;
        public bool isPurchased = false;

        public GuildTechItemData(GuildTechSetting setting, bool purchased, GuildTechBonusType type)
        {
            techLevel = setting.level;
            bonusType = type;
            // HP takes the first column pair; every other GuildTechBonusType falls through to the
            // second pair.
            if (bonusType == GuildTechBonusType.HP)
            {
                value = setting.value1;
                // The float cost is truncated toward zero by the cast, so 120.9 becomes 120.
                costGold = (int)(setting.cost1);
            }
            else
            {
                value = setting.value2;
                costGold = (int)(setting.cost2);
            }

            isPurchased = purchased;
        }
    }

    #endregion
}
