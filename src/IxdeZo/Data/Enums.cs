namespace IxdeZo.Data
{
    /// <summary>
    /// Kinds of reward; saves and tables store them by name, CommonRewardData.CompareTo sorts by
    /// this order.
    /// </summary>
    public enum CommonRewardType
    {
        Gold,
        Diamond,
        Honour,
        Item,
        Equip,
        Fashion,
        FashionReward,
        Genius,
        GeniusFrag,
        GuildGold,
        Jewel,
        Melten,
        Pet,
        PetFrag
    }

    public enum EquipPos
    {
        Weapon,
        OHWeapon,
        Helmet,
        Armour,
        Glove,
        Boots,
        Necklace,
        Ring
    }

    /// <summary>
    /// The four classes; "Hero_" + (int)HeroType names the class icon.
    /// </summary>
    public enum HeroType
    {
        Warrior,
        Knight,
        Mage,
        Archer
    }

    /// <summary>
    /// Second-level (combat) attributes, see SLAttribute.
    /// </summary>
    public enum SLAttri
    {
        HP,
        PhyAttack,
        MagAttack,
        Armour,
        MagicRes,
        Hit,
        Dodge,
        Critical,
        Tenacity,
        Arp,
        Mgp,
        AttackSpeed
    }

    /// <summary>
    /// Equipment quality; the chest draw casts ids 1 to 5 to it and the frame sprite is
    /// "kuang_" + (int)color.
    /// </summary>
    public enum EquipColor
    {
        White = 1,
        Green,
        Blue,
        Purple,
        Gold
    }

    /// <summary>
    /// Fashion slots; the shops loop over 1 to 6 and the guild boss table lists them in this
    /// order.
    /// </summary>
    public enum FashionPos
    {
        Helmet = 1,
        Mask,
        Bracer,
        Weapon,
        Belt,
        Wing
    }

    /// <summary>
    /// First-level attributes, see FLAttribute.
    /// </summary>
    public enum FLAttri
    {
        Strength,
        Agility,
        Intelligence,
        Stamina,
        Spirit,
        Luck
    }

    /// <summary>
    /// Daily purchase counters; RefreshTimesPriceList names them by PurchaseType.
    /// </summary>
    public enum PurchaseTimesType
    {
        PurchaseGold,
        Stage,
        Dungeon,
        FastFight,
        Pvp,
        BlackStore,
        Build,
        GuildStore,
        GuildTask,
        PetDrawing
    }

    public enum StageState
    {
        Normal,
        Free,
        PrepairForBoss,
        ChallengeBoss,
        PrepairForDungeonBoss,
        ChallengeDungeonBoss,
        PrepaireForGuildBoss,
        ChallengeGuildBoss,
        PrepairForPVPBoss,
        ChallengePVPBoss,
        PrepairForInvade,
        ChallengeInvade,
        PrepairForEnterSecret,
        ChallengeSecret,
        PrepairForQuitSecret
    }

    /// <summary>
    /// What a purchase is paid with.
    /// </summary>
    public enum UsedItemType
    {
        Gold,
        Diamond,
        GuildGold,
        PetCoin,
        Fashion
    }

    public enum JewelType
    {
        Common,
        Silver,
        Gold,
        Super
    }

    /// <summary>
    /// Who may join a guild; the server sends it by name.
    /// </summary>
    public enum TermsOfEntry
    {
        ReceiveAll,
        ReceiveAllComer,
        NeedPower,
        ReceiveNone
    }

    public enum ChatRoomStatus
    {
        low,
        medium,
        high
    }

    /// <summary>
    /// The attribute a jewel raises (named like FLAttri) or the skill of a super jewel; the icon is
    /// (int)type + "_" + level.
    /// </summary>
    public enum JewelEffectType
    {
        Strength,
        Agility,
        Intelligence,
        Stamina,
        Spirit,
        Luck,
        Gem_StarFall
    }

    /// <summary>
    /// Draw kinds; each picks its own weight column of the random tables.
    /// </summary>
    public enum RandomType
    {
        Store,
        GoldOnce,
        GoldTence,
        SilverOnce,
        SilverTence
    }

    public enum PetQualityType
    {
        C,
        B,
        A,
        S
    }

    public enum PetState
    {
        Locked,
        Available,
        Assist
    }

    /// <summary>
    /// Hero class an equipment or fashion fits; the class names are parsed from HeroType names.
    /// </summary>
    public enum MatchedHeroType
    {
        Warrior,
        Knight,
        Mage,
        Archer,
        All
    }

    public enum ActivityNeededType
    {
        Privilege,
        MonthCard,
        UltraCard
    }

    public enum PetSourceType
    {
        PetDrawing,
        PetStore,
        Secret,
        Gift
    }

    /// <summary>
    /// How a task takes an event's value: count one, add the value, or take the value.
    /// </summary>
    public enum DataGetType
    {
        AddTimes,
        AddValue,
        RefreshValue
    }

    public enum GeniusOccupationType
    {
        Universe,
        Physical,
        Magic
    }

    public enum BonusEnum
    {
        ExtraGold,
        ExtraExp
    }

    /// <summary>
    /// Guild ranks, from the lowest; the server sends them by name.
    /// </summary>
    public enum GuildAuthor
    {
        Member,
        ViceLeader,
        Leader,
        GuildLeader
    }

    /// <summary>
    /// Tag of a mail; ordinary mail is 0.
    /// </summary>
    public enum MailTag
    {
        Normal,
        Purchase,
        Compensate
    }

    public enum TaskType
    {
        PvpRank,
        Shop
    }

    /// <summary>
    /// What changed the fight power; FightPowerAccountManager parses it from the event key.
    /// </summary>
    public enum PowerChangeTriggerEnum
    {
        Attri,
        Skill,
        Genius,
        Jewel,
        Pet
    }

    /// <summary>
    /// Card state of the user; (int)type - 1 is the card index shown beside the name.
    /// </summary>
    public enum PrivilegeType
    {
        Normal,
        MonthCard,
        UltraCard
    }

    public enum ItemFromType
    {
        CommonStage
    }

    public enum GuildCommonAction
    {
        Create,
        Join,
        Exit,
        Kicked,
        Promoted,
        Demoted
    }

    public enum GuildTaskType
    {
        KillMonster,
        FastFight,
        Melten,
        Donate,
        GeniusSend,
        ChallengeGuildBoss,
        TeamSecret
    }

    public enum GeniusType
    {
        Plunder,
        MasterCollect,
        PhysicalDefenceConvert,
        MagicGuardConvert
    }

    public enum SkillType
    {
        Active,
        Passive
    }

    public enum TaskCompleteType
    {
        Uncomplete,
        Complete,
        Received
    }

    public enum UpgradeType
    {
        Upgrade,
        Reborn
    }

    /// <summary>
    /// Where a task reads its value (TaskDataHelper.SetRefreshTaskValue): the game statistics,
    /// the current hero or the arena.
    /// </summary>
    public enum DataSource
    {
        Statistics,
        Hero,
        Pvp
    }

    public enum AttriQualityType
    {
        C,
        B,
        A,
        S
    }

    public enum GuildTechBonusType
    {
        HP,
        Damage
    }

    public enum GeniusSourceType
    {
        Stage,
        Store,
        PrivilegeGift
    }

    /// <summary>
    /// Item quality; the frame sprite is "kuang_" + (int)color, as for EquipColor.
    /// </summary>
    public enum ItemColor
    {
        White = 1,
        Green,
        Blue,
        Purple,
        Gold
    }

    /// <summary>
    /// Kind of pet assist attribute; the attribute id is cast to it.
    /// </summary>
    public enum PetAttriType
    {
        AddGold = 1,
        AddEquipRate,
        AddExp
    }

    /// <summary>
    /// Friend coin state, sent by the server as a number.
    /// </summary>
    public enum ReceiveState
    {
        NotAvailable,
        Available,
        Received
    }

    public enum DistrictState
    {
        Open,
        Close
    }
}
