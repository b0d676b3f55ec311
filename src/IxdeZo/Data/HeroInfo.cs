/*
 * Holds one hero's persistent progress (level, experience, currencies, unallocated and pending
 * attribute points, equipment, fashion, skills, genius, refine levels, artifacts, items and
 * dungeon progress) and derives its combat stats from it. Mutating methods update the in-memory
 * collections, raise UserDataEventManager, TotalPowerChangeEvent or FightPowerAccountManager
 * notifications, then usually call the matching SaveXxxData method, which writes to local storage
 * and pushes to ServerDataManager. InitClassData must fill the fixed-key slot dictionaries before
 * any wear, equip, item or load method runs, because those methods index the slots by key. State
 * is restored either from local saves through LoadHeroData or from server JSON through
 * LoadServerData. Both paths share the LoadXxxData overloads for equipment, fashion, genius and
 * skills. Combat stats read finalAttribute, which UpdateFinalAttribute rebuilds, and scale it by
 * the summed fashion bonuses.
 */
namespace IxdeZo.Data
{
    using CodeStage.AntiCheat.ObscuredTypes;
    using IxdeZo.DataInterface;
    using LitJson;
    using FensaVel;
    using FensaVel.Helper;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using UnityEngine;
    using XLua;

    /// <summary>
    /// The XLua attributes register the class for Lua hotfix patching and set how Lua-to-C#
    /// bindings are generated for it.
    /// </summary>
    [Hotfix(HotfixFlag.Stateless), LuaCallCSharp(GenFlag.No)]
    public class HeroInfo : IRoleData
    {
        /// <summary>
        /// Per-hero growth table built from HeroData; BaseFLAttribute turns it into level-scaled
        /// base attributes on every read.
        /// </summary>
        protected FLAttriGrowth attriGrowth;
        /// <summary>
        /// Base attack rate of about 4/3 attacks per second. UpdateUniversalData rescales it by the
        /// AttackSpeed bonus, and AttackInterval inverts it, giving about 0.75 seconds at the base
        /// rate.
        /// </summary>
        private float attackSpeed = 1.33333337f;
        /// <summary>
        /// The currency and honour fields use the anti-cheat obscured types. Their public setters
        /// raise change events and persist common data, but several methods write these fields
        /// directly and skip both steps.
        /// </summary>
        private ObscuredFloat gold;
        private ObscuredInt meltValue;
        /// <summary>
        /// Attribute points the player has allocated but not yet confirmed. ConfirmUnsavedAttri
        /// merges them into userBaseFLAttribute, and unSavedAttriNum counts how many points they
        /// hold.
        /// </summary>
        private FLAttribute unSavedAttri;
        private ObscuredInt unSavedAttriNum;
        /// <summary>
        /// Attribute points the player has allocated and confirmed, kept separate from the
        /// level-derived base. UpdateUniversalData adds them on top of BaseFLAttribute.
        /// </summary>
        protected FLAttribute userBaseFLAttribute;
        private ObscuredInt currentHonour;
        private ObscuredInt totalHonour;
        private ObscuredInt diamond;
        private ObscuredInt friendCoin;
        public bool IsAutoSkill;
        /// <summary>
        /// Backing field for CurMaxStage. Writing the property raises SetCurMaxStage, while direct
        /// writes in RebornHero and the loaders change it silently.
        /// </summary>
        protected ObscuredInt curMaxStage;
        /// <summary>
        /// Second-level combat stats produced by UpdateUniversalData and UpdateFinalAttribute.
        /// Every stat getter below reads from this.
        /// </summary>
        protected SLAttribute finalAttribute;
        protected FLAttribute finalFLAttribute;
        /// <summary>
        /// Points still free to allocate. AddAttri and MinusAttri move points between this field
        /// and the pending pool one request at a time.
        /// </summary>
        private ObscuredInt leftAttribute;
        private int bonusScore;
        private int loseCount;
        /// <summary>
        /// Cached list objects reused by the MyXxx properties. Holding the returned reference means
        /// seeing it change the next time the property is read.
        /// </summary>
        private List<IGeniusData> _myGeniusList = new List<IGeniusData>();
        protected List<ISkillData> _mySkillList = new List<ISkillData>();
        private List<JewelSkillInfo> myJewelSkillList = new List<JewelSkillInfo>();
        private int winCount;

        /// <summary>
        /// InitClassData gives every item known to ItemManager a key with count 0. AddNewItem and
        /// RemoveItem index this dictionary directly, so an item that has no key throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<ItemInfo, int> ItemInfoList = new Dictionary<ItemInfo, int>();
        public Dictionary<int, int> GeniusFragList = new Dictionary<int, int>();
        
        /// <summary>
        /// Forging slots keyed 1 to 3, with a melt cost per slot in MakeEquipMeltCost. The save
        /// methods serialize the costs as one comma-separated string in slot order.
        /// </summary>
        public Dictionary<int, EquipInfo> MakeEquipList = new Dictionary<int, EquipInfo>();
        public Dictionary<int, int> MakeEquipMeltCost = new Dictionary<int, int>();
        
        /// <summary>
        /// Maps a dungeon id to its pass stage id. InitClassData and RebornHero start every known
        /// dungeon at 1.
        /// </summary>
        public Dictionary<int, int> DungeonPassList = new Dictionary<int, int>();

        public List<ChestGenuisInfo> ChestGeniusList = new List<ChestGenuisInfo>();
        public List<int> StageChestGetList = new List<int>();

        private Dictionary<string, string> reYunDic = new Dictionary<string, string>();

        /// <summary>
        /// Builds a fresh hero from static hero data. Enum.Parse throws if the HeroType string
        /// names no enum value, and InitClassData then creates all the empty slot dictionaries this
        /// class relies on.
        /// </summary>
        public HeroInfo(HeroData heroData)
        {
            this.attriGrowth = new FLAttriGrowth(heroData);
            this.ID = heroData.ID;
            this.HeroName = heroData.Name;
            this.HeroType = (HeroType) Enum.Parse(typeof(HeroType), heroData.HeroType);
            this.InitClassData();
        }

        /// <summary>
        /// Leaves the slot dictionaries empty and userBaseFLAttribute unset. InitClassData is
        /// protected, so a derived type can fill them before use.
        /// </summary>
        public HeroInfo()
        {
        }

        public virtual string RoleName => 
            ("Hero_" + this.ID);

        public virtual RoleTypeEnum RoleType => 
            RoleTypeEnum.Hero;

        public float MoveSpeed => 
            5f;

        public float AttackInterval => 
            (1f / this.attackSpeed);

        public int RoleID =>
            1;

        public int MaterialID =>
            0;

        public int RoleLevel =>
            (int) this.CurLevel;

        /// <summary>
        /// The cached copy is rebuilt only when it is empty or its count differs from SkillList.
        /// Otherwise the previously copied entries are returned as they are.
        /// </summary>
        public virtual List<ISkillData> MySkillList
        {
            get
            {
                if ((this._mySkillList.Count == 0) || (this._mySkillList.Count != this.SkillList.Count))
                {
                    this._mySkillList.Clear();
                    this.SkillList.ForEach(SInfo => this._mySkillList.Add(SInfo));
                }
                return this._mySkillList;
            }
        }

        /// <summary>
        /// Rebuilt on every read from GeniusList, keeping only entries flagged IsEquiped. It does
        /// not read GeniusSlotInfo.
        /// </summary>
        public List<IGeniusData> MyGeniusList
        {
            get
            {
                this._myGeniusList.Clear();
                foreach (GeniusInfo info in this.GeniusList)
                {
                    if (info.IsEquiped)
                    {
                        this._myGeniusList.Add(info);
                    }
                }
                return this._myGeniusList;
            }
        }

        /// <summary>
        /// Walks the jewel manager's equipped map of jewel id to count and looks each id up in
        /// AllJewelList, which throws for an unknown id. It collects the skill of each Super jewel
        /// whose count is above 0.
        /// </summary>
        public virtual List<JewelSkillInfo> MyJewelSkillList
        {
            get
            {
                this.myJewelSkillList.Clear();
                foreach (KeyValuePair<int, int> pair in Singleton<JewelManager>.Instance.EquipedJewelList)
                {
                    JewelBaseInfo info = Singleton<JewelManager>.Instance.AllJewelList[pair.Key];
                    if ((info.ThisJewelType == JewelType.Super) && (pair.Value > 0))
                    {
                        this.myJewelSkillList.Add(((SuperJewelInfo) info).ThisSkill);
                    }
                }
                return this.myJewelSkillList;
            }
        }

        /// <summary>
        /// Returns the jewel manager's own dictionary, so changes made through it affect the
        /// manager.
        /// </summary>
        public virtual Dictionary<int, int> MyJewelList => 
            Singleton<JewelManager>.Instance.EquipedJewelList;

        public virtual Dictionary<ObscuredInt, PetInfo> CurrentPetSlot =>
            Singleton<PetManager>.Instance.CurrentPetSlot;

        /// <summary>
        /// Builds a new list on each call and skips empty pet slots, so its count can be lower than
        /// the slot count.
        /// </summary>
        public virtual List<IPetData> MyPetList
        {
            get
            {
                List<IPetData> list = new List<IPetData>();
                foreach (KeyValuePair<ObscuredInt, PetInfo> pair in Singleton<PetManager>.Instance.CurrentPetSlot)
                {
                    if (pair.Value != null)
                    {
                        list.Add(pair.Value);
                    }
                }
                return list;
            }
        }

        public float Height =>
            1f;

        public float ColliderRadius =>
            0.5f;

        public RoleFightMode FightMode =>
            RoleFightMode.Melee;

        /// <summary>
        /// Archer and Mage get a range of 2. Every other type, such as Warrior or Knight, gets 0.
        /// </summary>
        public float ShootRange
        {
            get
            {
                if ((this.HeroType == global::IxdeZo.Data.HeroType.Archer) || (this.HeroType == global::IxdeZo.Data.HeroType.Mage))
                {
                    return 2f;
                }
                return 0f;
            }
        }

        /// <summary>
        /// Final HP multiplied by one plus the summed fashion HP bonuses. For example, HP 1000 with
        /// worn pieces giving 0.05 and 0.10 returns 1000 × 1.15 = 1150.
        /// </summary>
        public float MaxHP
        {
            get
            {
                float fashionBonus = this.GetFashionBonus(SLAttri.HP);
                return (this.FinalAttribute.HP * (1f + fashionBonus));
            }
        }

        /// <summary>
        /// Warrior and Archer scale PhyAttack by the PhyAttack fashion bonus. Any other type, such
        /// as Knight or Mage, scales MagAttack by the MagAttack bonus.
        /// </summary>
        public float Attack
        {
            get
            {
                if ((this.HeroType == global::IxdeZo.Data.HeroType.Warrior) || (this.HeroType == global::IxdeZo.Data.HeroType.Archer))
                {
                    float fashionBonus = this.GetFashionBonus(SLAttri.PhyAttack);
                    return (this.FinalAttribute.PhyAttack * (1f + fashionBonus));
                }
                float magFashionBonus = this.GetFashionBonus(SLAttri.MagAttack);
                return (this.finalAttribute.MagAttack * (1f + magFashionBonus));
            }
        }

        /// <summary>
        /// Uses the same type split as Attack, so physical heroes deal PhysicalDamage and all
        /// others deal MagicDamage.
        /// </summary>
        public DamageType DamageType
        {
            get
            {
                if ((this.HeroType == global::IxdeZo.Data.HeroType.Warrior) || (this.HeroType == global::IxdeZo.Data.HeroType.Archer))
                {
                    return global::DamageType.PhysicalDamage;
                }
                return global::DamageType.MagicDamage;
            }
        }

        /// <summary>
        /// This and the following stat getters repeat the MaxHP pattern for their own SLAttri key.
        /// GetFashionBonus re-sums the worn fashion on every read.
        /// </summary>
        public float Armour
        {
            get
            {
                float fashionBonus = this.GetFashionBonus(SLAttri.Armour);
                return (this.FinalAttribute.Armour * (1f + fashionBonus));
            }
        }

        public float MagicRes
        {
            get
            {
                float fashionBonus = this.GetFashionBonus(SLAttri.MagicRes);
                return (this.FinalAttribute.MagicRes * (1f + fashionBonus));
            }
        }

        public float Dodge
        {
            get
            {
                float fashionBonus = this.GetFashionBonus(SLAttri.Dodge);
                return (this.FinalAttribute.Dodge * (1f + fashionBonus));
            }
        }

        public float Hit
        {
            get
            {
                float fashionBonus = this.GetFashionBonus(SLAttri.Hit);
                return (this.FinalAttribute.Hit * (1f + fashionBonus));
            }
        }

        public float Tenacity
        {
            get
            {
                float fashionBonus = this.GetFashionBonus(SLAttri.Tenacity);
                return (this.FinalAttribute.Tenacity * (1f + fashionBonus));
            }
        }

        public float Crit
        {
            get
            {
                // The fashion key here is SLAttri.Critical, matching the Critical field on the
                // final attribute.
                float fashionBonus = this.GetFashionBonus(SLAttri.Critical);
                return (this.FinalAttribute.Critical * (1f + fashionBonus));
            }
        }

        public float Arp
        {
            get
            {
                float fashionBonus = this.GetFashionBonus(SLAttri.Arp);
                return (this.FinalAttribute.Arp * (1f + fashionBonus));
            }
        }

        public float Mgp
        {
            get
            {
                float fashionBonus = this.GetFashionBonus(SLAttri.Mgp);
                return (this.FinalAttribute.Mgp * (1f + fashionBonus));
            }
        }

        public float ScaleValue =>
            1f;

        /// <summary>
        /// The rank values are plain storage. Nothing in this class sets, saves or loads them.
        /// </summary>
        public int CurrentPvpRank { get; set; }

        public int TopPvpRank { get; set; }

        public int PowerRank { get; set; }

        public int BonusRank { get; set; }

        public int StageRank { get; set; }

        public int PvpDamageRank { get; set; }

        /// <summary>
        /// Builds a new hero from the static HeroData whose HeroType string equals this hero's type
        /// name. Only the growth, ID, name and type carry over, and a matching entry must exist for
        /// the constructor to work.
        /// </summary>
        public HeroInfo GetCopy()
        {
            HeroData heroData = MonoSingleton<LocalData>.Instance.HeroDataList.Find(hd => hd.HeroType == this.HeroType.ToString());
            return new HeroInfo(heroData);
        }

        public FLAttriGrowth AttriGrowth
        {
            get
            {
                return this.attriGrowth;
            }
            set
            {
                this.attriGrowth = value;
            }
        }

        /// <summary>
        /// Recomputed on every read from the growth table at the current level, so it follows level
        /// changes without caching.
        /// </summary>
        public FLAttribute BaseFLAttribute => 
            FLAttribute.GetFromGrowth(this.attriGrowth, (int) this.CurLevel, this.HeroType);

        public FLAttribute UserBaseFLAttribute =>
            this.userBaseFLAttribute;

        public int ID { get; protected set; }

        public string HeroName { get; protected set; }

        public HeroType HeroType { get; protected set; }

        public virtual int UpgradeLevel =>
            (int) Singleton<UpgradeManager>.Instance.UpgradeLevel;

        public ObscuredInt CurLevel { get; protected set; }

        public ObscuredFloat CurExp { get; private set; }

        /// <summary>
        /// True once the hero is at MaxLevel and holding at least threshold minus 1 experience,
        /// which is the value AddExp clamps to. For example, with MaxLevel 60 and LevelUpDic[60] =
        /// 5000, capped experience is 4999 and this returns true.
        /// </summary>
        public bool ReachCurMaxLevel =>
            (((int) this.CurLevel >= Singleton<CommonData>.Instance.MaxLevel) && ((float) this.CurExp >= (Singleton<CommonData>.Instance.LevelUpDic[(int) this.CurLevel] - 1f)));

        /// <summary>
        /// Indexes LevelUpDic by the current level, so every reachable level must be a key.
        /// </summary>
        public ObscuredFloat LvlUpNeedExp =>
            Singleton<CommonData>.Instance.LevelUpDic[(int) this.CurLevel];

        public ObscuredInt BagCapacity { get; private set; }

        public bool IsBagFull =>
            (this.BagEquipList.Count >= this.BagCapacity);

        /// <summary>
        /// The setter raises an event but does not call SaveCommonData. The new stage is persisted
        /// only by a later common save.
        /// </summary>
        public virtual ObscuredInt CurMaxStage
        {
            get
            {
                return this.curMaxStage;
            }
            set
            {
                this.curMaxStage = value;
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, this.curMaxStage, "SetCurMaxStage");
            }
        }

        public List<SkillInfo> SkillList = new List<SkillInfo>();

        public Dictionary<int, SkillInfo> SkillSlotInfo = new Dictionary<int, SkillInfo>();

        /// <summary>
        /// Fixed at 3, matching the three skill slot keys that InitClassData creates.
        /// </summary>
        public int UnlockedSkillSlotNum => 3;

        public List<GeniusInfo> GeniusList = new List<GeniusInfo>();

        public List<ArtifactInfo> ArtifactList = new List<ArtifactInfo>();

        public Dictionary<int, GeniusInfo> GeniusSlotInfo = new Dictionary<int, GeniusInfo>();

        /// <summary>
        /// Starts at 1, adds one slot at max stage 63 (0x3f), another at 123 (0x7b), then adds the
        /// upgrade level. For example, stage 100 with upgrade level 2 gives 1 + 1 + 0 + 2 = 4.
        /// GeniusSlotInfo has six slot keys.
        /// </summary>
        public int UnlockedGeniusNum
        {
            get
            {
                int num = 1;
                if (((int) Singleton<GameStatisticsData>.Instance.MaxStage) >= 0x3f)
                {
                    num++;
                }
                if (((int) Singleton<GameStatisticsData>.Instance.MaxStage) >= 0x7b)
                {
                    num++;
                }
                num += (int) Singleton<UpgradeManager>.Instance.UpgradeLevel;
                return num;
            }
        }

        public List<EquipInfo> BagEquipList = new List<EquipInfo>();

        /// <summary>
        /// One key per equipment position with a null value for an empty slot. InitClassData
        /// creates all eight, and WearEquip indexes them without ContainsKey.
        /// </summary>
        public Dictionary<EquipPos, EquipInfo> EquipedList = new Dictionary<EquipPos, EquipInfo>();

        public List<FashionInfo> BagFashionList = new List<FashionInfo>();

        /// <summary>
        /// Fashion slots keyed by position, pre-created with null by InitClassData.
        /// </summary>
        public Dictionary<FashionPos, FashionInfo> BodyFashionList = new Dictionary<FashionPos, FashionInfo>();

        /// <summary>
        /// Refine progress per equipment position. It is tracked even while the position is empty,
        /// but QuickRefine only advances positions that have an item worn.
        /// </summary>
        public Dictionary<EquipPos, RefineInfo> PosRefineData = new Dictionary<EquipPos, RefineInfo>();

        public string UserHeroName { get; set; }

        public virtual int FrameID =>
            this.UpgradeLevel;

        /// <summary>
        /// Exposes the pending-allocation object itself, so edits through the getter change the
        /// pending points directly.
        /// </summary>
        public FLAttribute UnSavedAttribute
        {
            get
            {
                return this.unSavedAttri;
            }
            set
            {
                this.unSavedAttri = value;
            }
        }

        public SLAttribute FinalAttribute =>
            this.finalAttribute;

        public virtual FLAttribute FinalFLAttribute =>
            this.finalFLAttribute;

        public ObscuredInt LeftAttribute
        {
            get
            {
                return this.leftAttribute;
            }
            set
            {
                this.leftAttribute = value;
            }
        }

        public ObscuredInt UnSavedAttriNum =>
            this.unSavedAttriNum;

        /// <summary>
        /// Records the old value, stores the new one, raises the Gold event with both, then
        /// persists all common data locally and to the server. Every assignment therefore triggers
        /// a full common save.
        /// </summary>
        public ObscuredFloat Gold
        {
            get
            {
                return this.gold;
            }
            set
            {
                float num = (float) this.gold;
                this.gold = value;
                Singleton<UserDataEventManager>.Instance.OnValueChange(num, (object) value, "Gold");
                
                this.SaveCommonData();
            }
        }

        /// <summary>
        /// Same notify-then-save pattern as Gold, with the event name Melt.
        /// </summary>
        public ObscuredInt MeltValue
        {
            get
            {
                return this.meltValue;
            }
            set
            {
                int num = (int) this.meltValue;
                this.meltValue = value;
                Singleton<UserDataEventManager>.Instance.OnValueChange(num, (object) value, "Melt");

                this.SaveCommonData();
            }
        }

        public ObscuredInt CurrentHonour
        {
            get
            {
                return this.currentHonour;
            }
            set
            {
                int num = (int) this.currentHonour;
                this.currentHonour = value;
                Singleton<UserDataEventManager>.Instance.OnValueChange(num, (object) value, "CurrentHonourChange");

                this.SaveCommonData();
            }
        }

        public ObscuredInt TotalHonour
        {
            get
            {
                return this.totalHonour;
            }
            set
            {
                int num = (int) this.totalHonour;
                this.totalHonour = value;
                Singleton<UserDataEventManager>.Instance.OnValueChange(num, (object) value, "TotalHonourChange");

                this.SaveCommonData();
            }
        }

        public ObscuredInt Diamond
        {
            get
            {
                return this.diamond;
            }
            set
            {
                int num = (int) this.diamond;
                this.diamond = value;
                Singleton<UserDataEventManager>.Instance.OnValueChange(num, (object) value, "Diamond");

                this.SaveCommonData();
            }
        }

        public ObscuredInt FriendCoin
        {
            get
            {
                return this.friendCoin;
            }
            set
            {
                int num = (int) this.friendCoin;
                this.friendCoin = value;
                Singleton<UserDataEventManager>.Instance.OnValueChange(num, (object) value, "FriendCoin");
                
                this.SaveCommonData();
            }
        }

        /// <summary>
        /// BonusScore, WinCount and LoseCount are plain fields. SaveCommonData does not write them.
        /// </summary>
        public int BonusScore
        {
            get
            {
                return this.bonusScore;
            }
            set
            {
                this.bonusScore = value;
            }
        }

        public int WinCount
        {
            get
            {
                return this.winCount;
            }
            set
            {
                this.winCount = value;
            }
        }

        public int LoseCount
        {
            get
            {
                return this.loseCount;
            }
            set
            {
                this.loseCount = value;
            }
        }

        public int TotalPower { get; set; }

        public SimpleGuildData MySimpleGuildData { get; protected set; }

        /// <summary>
        /// The equipment's own position selects the slot, which InitClassData must already have
        /// created. An empty slot just takes the item. An occupied slot is swapped, and the old
        /// item gets OnGetOff before the new one gets OnEquiped. The jewel manager receives both so
        /// it can move jewels (the old item is null for an empty slot). BagEquipList is not touched
        /// here. After that the method saves equipment data and signals power and UI changes.
        /// </summary>
        public void WearEquip(EquipInfo equip)
        {
            EquipInfo oriEquip = null;
            if (this.EquipedList[equip.EquipPosition] == null)
            {
                this.EquipedList[equip.EquipPosition] = equip;
                equip.OnEquiped();
            }
            else
            {
                oriEquip = this.EquipedList[equip.EquipPosition];
                this.EquipedList[equip.EquipPosition] = equip;
                oriEquip.OnGetOff();
                equip.OnEquiped();
            }
            Singleton<JewelManager>.Instance.ChangeEquip(oriEquip, equip);
            MonoSingleton<ServerManager>.Instance.UserBehavior("穿戴装备", equip.EquipColor.ToString() + " " + equip.EquipPosition.ToString());
            
            this.SaveEquipData();
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Jewel");
            Singleton<UserDataEventManager>.Instance.OnValueChange(oriEquip, equip, "ChangeEquip");
        }

        /// <summary>
        /// ContainsKey is true for every pre-created position, so the guard does not catch an empty
        /// slot. The slot must hold an item, because OnGetOff is called on it directly.
        /// </summary>
        public void GetOffEquip(EquipPos pos)
        {
            if (this.EquipedList.ContainsKey(pos))
            {
                EquipInfo equipInfo = this.EquipedList[pos];
                equipInfo.OnGetOff();
                this.EquipedList[pos] = null;
                Singleton<JewelManager>.Instance.TakeOffEquip(pos);
                
                this.SaveEquipData();

                Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Jewel");
                Singleton<UserDataEventManager>.Instance.OnValueChange(equipInfo, null, "ChangeEquip");
            }
        }
        /// <summary>
        /// Convenience overload that always saves afterwards.
        /// </summary>
        public void AddNewEquipToBag(EquipInfo equip)
        {
            this.AddNewEquipToBag(equip, true);
        }

        /// <summary>
        /// When the bag is full the item is dropped without any event. An item already in the bag
        /// is not added again. A new item is added first and then sold at once if auto-sell is on
        /// for its colour, and only kept items raise GetEquip. Passing needSave false lets callers
        /// batch several adds before one save.
        /// </summary>
        public void AddNewEquipToBag(EquipInfo equip, bool needSave)
        {
            if (this.BagEquipList.Count >= this.BagCapacity)
            {
                return;
            }
            if (!this.BagEquipList.Contains(equip))
            {
                this.BagEquipList.Add(equip);
                if (Singleton<GameSetting>.Instance.EquipAutoSellData[equip.EquipColor])
                {
                    equip.Sell();
                }
                else
                {
                    Singleton<UserDataEventManager>.Instance.OnValueChange(null, equip, "GetEquip");
                }
            }
            if (needSave)
            {
                this.SaveEquipData();
            }
        }

        /// <summary>
        /// Adds to the item's count without an upper or lower bound. A negative num lowers the
        /// count.
        /// </summary>
        public void AddNewItem(ItemInfo item, int num)
        {
            this.ItemInfoList[item] += num;
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ItemChange");
            
            this.SaveItemData();
        }

        /// <summary>
        /// Does nothing but log when fewer than num are held. Otherwise it credits SellPrice × num
        /// straight into the gold field, which skips the Gold event and common save, and saves only
        /// item data. For example, holding 5 and removing 3 at price 20 leaves 2 and adds 60 gold.
        /// </summary>
        public void RemoveItem(ItemInfo item, int num)
        {
            int heldNum = this.ItemInfoList[item];
            if (heldNum >= num)
            {
                this.ItemInfoList[item] = heldNum - num;
                this.gold += item.SellPrice * num;
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ItemChange");

                this.SaveItemData();
            }
            else
            {
                Debug.Log("物品数量不足");
            }
        }

        /// <summary>
        /// Mirrors WearEquip for fashion. The old piece is taken off before the new one is
        /// equipped, then the role's displayed fashion is refreshed and fashion data saved.
        /// </summary>
        public void WearFashion(FashionInfo fashion)
        {
            FashionInfo oriFa = null;
            if (this.BodyFashionList[fashion.FaPosition] == null)
            {
                this.BodyFashionList[fashion.FaPosition] = fashion;
                fashion.OnEquiped();
            }
            else
            {
                oriFa = this.BodyFashionList[fashion.FaPosition];
                this.BodyFashionList[fashion.FaPosition] = fashion;
                oriFa.OnGetOff();
                fashion.OnEquiped();
            }
            Singleton<FashionManager>.Instance.RefreshMyselfRoleFashion();
            Singleton<UserDataEventManager>.Instance.OnValueChange(oriFa, fashion, "ChangeFashion");

            this.SaveFashionData();
        }

        /// <summary>
        /// As with GetOffEquip, the slot must hold a piece, because OnGetOff is called on its
        /// value.
        /// </summary>
        public void GetOffFashion(FashionPos pos)
        {
            if (this.BodyFashionList.ContainsKey(pos))
            {
                FashionInfo info = this.BodyFashionList[pos];
                info.OnGetOff();
                this.BodyFashionList[pos] = null;
                Singleton<FashionManager>.Instance.RefreshMyselfRoleFashion();
                Singleton<UserDataEventManager>.Instance.OnValueChange(info, null, "ChangeFashion");

                this.SaveFashionData();
            }
        }

        /// <summary>
        /// A piece already in the bag list is ignored, so no event or save happens for it.
        /// </summary>
        public void AddNewFashionToBag(FashionInfo fashion)
        {
            if (!this.BagFashionList.Contains(fashion))
            {
                this.BagFashionList.Add(fashion);
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, fashion, "GetFashion");

                this.SaveFashionData();
            }
        }

        /// <summary>
        /// Duplicates are detected by skill Id, not by reference, so a second copy of an owned
        /// skill is ignored.
        /// </summary>
        public void GainSkill(SkillInfo skill)
        {
            if (!this.ContainsSkill(skill))
            {
                this.SkillList.Add(skill);
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, skill, "GainSkill");
                MonoSingleton<ServerManager>.Instance.UserBehavior("技能解锁", "解锁技能" + skill.SkillName);

                this.SaveSkillData();
            }
        }

        /// <summary>
        /// The skill must be in SkillList by List.Contains, and slotId must be an existing slot key
        /// (1 to 3). The current occupant is deselected first. Equipping a skill that already sits
        /// in another slot leaves that other slot unchanged.
        /// </summary>
        public void EquipSkill(int slotId, SkillInfo skill)
        {
            if (!this.SkillList.Contains(skill))
            {
                return;
            }
            if (this.SkillSlotInfo[slotId] != null)
            {
                this.SkillSlotInfo[slotId].CancelSelect();
            }
            skill.Select(slotId);
            this.SkillSlotInfo[slotId] = skill;
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "EquipSkill");
            Singleton<FightPowerAccountManager>.Instance.UIResponceOnValueChange(null, null, "Skill");

            this.SaveSkillData();
        }

        /// <summary>
        /// Matches by Id, so any SkillInfo instance with the same Id counts as owned.
        /// </summary>
        public bool ContainsSkill(SkillInfo skill)
        {
            SkillInfo info = this.SkillList.Find(s => s.Id == skill.Id);
            return (info != null);
        }

        /// <summary>
        /// Resets every owned skill and raises an event. It does not save skill data.
        /// </summary>
        public void ResetAllSkill()
        {
            foreach (SkillInfo info in this.SkillList)
            {
                info.Reset();
            }
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ResetSkill");
        }

        /// <summary>
        /// The genius id must be a key in GeniusFragList, which InitClassData seeds from every
        /// genius in GeniusManager.
        /// </summary>
        public void GainGeniusFrag(int geId, int num)
        {
            this.GeniusFragList[geId] += num;
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "GeFragChange");
            MonoSingleton<ServerManager>.Instance.UserBehavior("获得天赋碎片", "获得天赋碎片ID:" + geId.ToString() + " 获得数量:" + num.ToString());

            this.SaveGeniusData();
        }

        /// <summary>
        /// Subtracts without a lower bound. Callers must make sure enough fragments are held.
        /// </summary>
        public void ExpendGeniusFrag(int geId, int num)
        {
            this.GeniusFragList[geId] -= num;
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "GeFragChange");

            this.SaveGeniusData();
        }

        /// <summary>
        /// Duplicates are detected by Id. A newly added genius is unlocked, but genius data is not
        /// saved here.
        /// </summary>
        public void GainNewGenius(GeniusInfo geInfo)
        {
            GeniusInfo info = this.GeniusList.Find(t => t.Id == geInfo.Id);
            if (info == null)
            {
                this.GeniusList.Add(geInfo);
                geInfo.Unlock();
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "GainNewGenius");
            }
        }

        /// <summary>
        /// The slot key must exist (1 to 6). Any previous occupant is flagged unequipped before the
        /// new one is flagged equipped, so MyGeniusList reflects the swap.
        /// </summary>
        public void EquipGenius(int slotId, GeniusInfo geInfo)
        {
            GeniusInfo info = this.GeniusSlotInfo[slotId];
            if (info != null)
            {
                info.IsEquiped = false;
            }
            geInfo.IsEquiped = true;
            this.GeniusSlotInfo[slotId] = geInfo;
            Singleton<UserDataEventManager>.Instance.OnValueChange(info, geInfo, "EquipGenius");
            Singleton<FightPowerAccountManager>.Instance.UIResponceOnValueChange(null, null, "Genius");

            this.SaveGeniusData();
        }

        /// <summary>
        /// Acts only when the slot is occupied. It does not call SaveGeniusData.
        /// </summary>
        public void UnEquipGenius(int slotId)
        {
            GeniusInfo info = this.GeniusSlotInfo[slotId];
            if (info != null)
            {
                info.IsEquiped = false;
                this.GeniusSlotInfo[slotId] = null;
                Singleton<UserDataEventManager>.Instance.OnValueChange(info, null, "UnEquipGenius");
                Singleton<FightPowerAccountManager>.Instance.UIResponceOnValueChange(null, null, "Genius");
            }
        }

        public bool ContainsGenius(GeniusInfo geInfo)
        {
            GeniusInfo info = this.GeniusList.Find(g => g.Id == geInfo.Id);
            return (info != null);
        }
        
        /// <summary>
        /// Resolves the artifact for the dungeon and ignores it if an artifact with the same Id is
        /// already held. Otherwise it adds, announces and saves it.
        /// </summary>
        public void UnlockArtifact(int dungeonId)
        {
            ArtifactInfo unlockArtifact = Singleton<ArtifactManager>.Instance.GetArtifactByDungeonId(dungeonId);
            ArtifactInfo heldArtifact = this.ArtifactList.Find(a => a.Id == unlockArtifact.Id);
            if (heldArtifact != null)
            {
                return;
            }
            this.ArtifactList.Add(unlockArtifact);
            Singleton<UserDataEventManager>.Instance.OnValueChange(0, 0, "UnlockArtifact");

            this.SaveArtifactData();
        }

        /// <summary>
        /// Maps each hero type to its primary first-level attribute. Any type outside the four
        /// cases keeps Strength.
        /// </summary>
        public FLAttri GetMainAttri()
        {
            FLAttri str = FLAttri.Strength;
            switch (this.HeroType)
            {
                case global::IxdeZo.Data.HeroType.Warrior:
                    str = FLAttri.Strength;
                    break;

                case global::IxdeZo.Data.HeroType.Knight:
                    str = FLAttri.Spirit;
                    break;

                case global::IxdeZo.Data.HeroType.Archer:
                    str = FLAttri.Agility;
                    break;

                case global::IxdeZo.Data.HeroType.Mage:
                    str = FLAttri.Intelligence;
                    break;
            }
            return str;
        }

        /// <summary>
        /// Fires Refine with the refine info and RefineTask with a count of 1 for each single
        /// level-up.
        /// </summary>
        public void RefineLevelUp(EquipPos pos)
        {
            RefineInfo info = this.PosRefineData[pos];
            info.LevelUp();
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Attri");
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, info, "Refine");
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, 1, "RefineTask");

            this.SaveRefineData();
        }

        /// <summary>
        /// Sweeps all positions repeatedly, levelling each eligible one once per pass, until none
        /// is eligible. For example, positions needing 3 and 1 levels give passes of 2, 1 and 1, so
        /// num = 4. The loop ends only if LevelUp eventually clears CanLevelUp or sets
        /// ReachMaxLevel.
        /// </summary>
        public void QuickRefine()
        {
            int num = 0;
            while (this.HaveAnyNormalRefine())
            {
                foreach (RefineInfo info in this.PosRefineData.Values)
                {
                    if ((info.CanLevelUp && !info.ReachMaxLevel) && (this.EquipedList[info.EquipPosition] != null))
                    {
                        info.LevelUp();
                        num++;
                    }
                }
            }
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Attri");
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, num, "QuickRefine");

            this.SaveRefineData();
        }

        /// <summary>
        /// Uses the same eligibility test as QuickRefine: the position can level, is not at max
        /// level, and has equipment worn there.
        /// </summary>
        public bool HaveAnyNormalRefine()
        {
            foreach (RefineInfo info in this.PosRefineData.Values)
            {
                if ((info.CanLevelUp && !info.ReachMaxLevel) && (this.EquipedList[info.EquipPosition] != null))
                {
                    return true;
                }
            }
            return false;
        }

        public void RefineRankUp(EquipPos pos)
        {
            RefineInfo info = this.PosRefineData[pos];
            info.RankUp();
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, info, "Refine");
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Attri");

            this.SaveRefineData();
        }

        /// <summary>
        /// Converts gold to diamonds through the Diamond and Gold setters, which raise events and
        /// save common data. Worn positions are collected first and taken off afterwards, so the
        /// slots do not change while the dictionary is being enumerated. Bag items are melted from
        /// a snapshot, so the loop is unaffected if Melten changes BagEquipList. Refine, skills,
        /// stage, dungeons, artifacts, level and attributes are then reset, and the free points
        /// become 100 per reborn level.
        /// </summary>
        public void RebornHero()
        {
            int num = this.exchangeGoldToDiamond();
            this.Diamond = (int) (this.Diamond + num);
            this.Gold = 0f;
            List<EquipPos> list = new List<EquipPos>();
            foreach (KeyValuePair<EquipPos, EquipInfo> pair in this.EquipedList)
            {
                if (pair.Value != null)
                {
                    list.Add(pair.Value.EquipPosition);
                }
            }
            for (int j = 0; j < list.Count; j++)
            {
                this.GetOffEquip(list[j]);
            }

            List<EquipInfo> tempEquipList = new List<EquipInfo>();
            this.BagEquipList.ForEach(delegate(EquipInfo equip)
            {
                tempEquipList.Add(equip);
            });

            foreach (EquipInfo info in tempEquipList)
            {
                info.Melten();
            }
            foreach (KeyValuePair<EquipPos, RefineInfo> pair in this.PosRefineData)
            {
                pair.Value.ResetLevel();
            }
            foreach (SkillInfo skill in this.SkillList)
            {
                skill.Reset();
            }
            this.curMaxStage = 1;
            this.DungeonPassList.Clear();
            this.ArtifactList.Clear();
            foreach (int dungeonId in Singleton<DungeonManager>.Instance.AllDungeonList.Keys)
            {
                this.DungeonPassList.Add(dungeonId, 1);
            }
            this.CurLevel = 1;
            this.CurExp = 0f;
            this.userBaseFLAttribute = this.BaseFLAttribute;
            this.unSavedAttriNum = 0;
            this.unSavedAttri.Clear();
            // The free points are set to 100 per reborn level. For example, reborn level 3 gives
            // 300.
            this.leftAttribute = 100 * ((int) Singleton<UpgradeManager>.Instance.ReBornLevel);
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "RefreshAll");
            // A new item map keeps counts only for items flagged NeedRemain and zeroes the rest,
            // then replaces ItemInfoList after the forge slots are regenerated.
            Dictionary<ItemInfo, int> dictionary = new Dictionary<ItemInfo, int>();
            foreach (KeyValuePair<ItemInfo, int> pair in this.ItemInfoList)
            {
                if (pair.Key.NeedRemain)
                {
                    dictionary.Add(pair.Key, pair.Value);
                }
                else
                {
                    dictionary.Add(pair.Key, 0);
                }
            }
            Singleton<EquipManager>.Instance.CreateEquipToMake(1);
            Singleton<EquipManager>.Instance.CreateEquipToMake(2);
            Singleton<EquipManager>.Instance.CreateEquipToMake(3);
            this.ItemInfoList = dictionary;

            this.SaveRefineData();
            this.SaveDungeonData();
            this.SaveGeniusData();
            this.SaveArtifactData();
        }

        /// <summary>
        /// Reads the rate rows whose Id equals the current reborn level, in table order, and
        /// returns DiamondNum of the first row whose GoldNum is at least the current hero's gold.
        /// For example, rows (1000 gold, 10) and (5000 gold, 30) with 3000 gold skip the first row
        /// and return 30. When no row matches, it returns the last row of the whole table. Gold is
        /// read from User.Me.CurHero.
        /// </summary>
        private int exchangeGoldToDiamond()
        {
            int num = 0;
            List<RebornExchangeRate> list = new List<RebornExchangeRate>();
            list.Clear();
            foreach (RebornExchangeRate rate in MonoSingleton<LocalData>.Instance.RebornExchangeRateData)
            {
                if (rate.Id == (int) Singleton<UpgradeManager>.Instance.ReBornLevel)
                {
                    list.Add(rate);
                }
            }
            using (List<RebornExchangeRate>.Enumerator enumerator = list.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    RebornExchangeRate current = enumerator.Current;
                    if (((User.Me.CurHero.Gold - current.GoldNum) <= 0f))
                    {
                        num = current.DiamondNum;
                        return num;
                    }
                }
            }
            int index = MonoSingleton<LocalData>.Instance.RebornExchangeRateData.Count;
            return MonoSingleton<LocalData>.Instance.RebornExchangeRateData[index - 1].DiamondNum;
        }

        /// <summary>
        /// Replaces the confirmed attributes with the pending object and empties the pending count.
        /// It sets the free points to extraAttri and triggers a full power refresh before saving
        /// attributes.
        /// </summary>
        public void GetBonusAttriWhenUpgrade(int extraAttri)
        {
            this.userBaseFLAttribute = this.unSavedAttri;
            this.unSavedAttriNum = 0;
            this.unSavedAttri.Clear();
            this.leftAttribute = extraAttri;
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "RefreshAll");

            this.SaveAttriData();
        }

        /// <summary>
        /// Adds the pending points to the confirmed attributes. It builds the behaviour log from
        /// the non-empty pending entries before they are cleared, since clearing first would log
        /// nothing.
        /// </summary>
        public void ConfirmUnsavedAttri()
        {
            this.userBaseFLAttribute += this.unSavedAttri;
            Dictionary<FLAttri, float> nonEmptyAttriList = this.unSavedAttri.GetNonEmptyAttriList();
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<FLAttri, float> pair in nonEmptyAttriList)
            {
                builder.Append(AttributeUIUtil.GetFLAttriString(pair.Key));
                builder.Append(pair.Value);
                builder.Append("点 ");
            }
            MonoSingleton<ServerManager>.Instance.UserBehavior("属性加点", builder.ToString());
            this.unSavedAttriNum = 0;
            this.unSavedAttri.Clear();
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Attri");

            this.SaveAttriData();
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ConfirmUnsavedAttri");
        }

        /// <summary>
        /// Discards the current pending split and redistributes every uncommitted point, free plus
        /// pending, using the recommended template for this hero type. For example, 10 free and 5
        /// pending yields 15 points distributed, a pending count of 15 and 0 free.
        /// </summary>
        public void RecomAddAttri()
        {
            this.unSavedAttri.Clear();
            HeroRecomGrowInfo info = new HeroRecomGrowInfo(MonoSingleton<LocalData>.Instance.HeroAttriRecomDataList.Find(delegate (HeroAttriRecomData t) {
                return t.HeroType == this.HeroType.ToString();
            }));
            this.unSavedAttri += info.GetRecomAttri(this.leftAttribute + this.unSavedAttriNum);
            this.unSavedAttriNum += this.leftAttribute;
            this.leftAttribute = 0;
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "RecomAddAttri");
        }

        /// <summary>
        /// Rejects the request when fewer than num points are free. Otherwise it moves num points
        /// into the pending attribute. For example, 3 free and num 2 leaves 1 free and 2 more
        /// pending.
        /// </summary>
        public void AddAttri(FLAttri attri, int num = 1)
        {
            if (this.leftAttribute < num)
            {
                return;
            }
            this.unSavedAttriNum += num;
            this.unSavedAttri.AddAttriValue(attri, num);
            this.leftAttribute -= num;
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "AddAttri");
        }

        /// <summary>
        /// The guard compares against the total pending count across all attributes, not the amount
        /// pending on the given attribute.
        /// </summary>
        public void MinusAttri(FLAttri attri, int num = 1)
        {
            if (this.unSavedAttriNum < num)
            {
                return;
            }
            this.unSavedAttriNum -= num;
            this.unSavedAttri.AddAttriValue(attri, -num);
            this.leftAttribute += num;
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "MinusAttri");
        }

        /// <summary>
        /// Rebuilds the stats, then applies guild tech multipliers: HP by the HP bonus and both
        /// attack types by the damage bonus. For example, PhyAttack 200 with a 0.1 bonus becomes
        /// 220. The resulting totals are then sent to the server.
        /// </summary>
        public virtual void UpdateFinalAttribute()
        {
            this.UpdateUniversalData();
            this.finalAttribute.HP *= 1f + Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.TechInfo.HPbonusValue;
            this.finalAttribute.PhyAttack *= 1f + Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.TechInfo.DMGbonusValue;
            this.finalAttribute.MagAttack *= 1f + Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.TechInfo.DMGbonusValue;

            Singleton<ServerDataManager>.Instance.SaveHeroTotalAttri();
        }

        /// <summary>
        /// Sums the second-level stats in a fixed order: level base, confirmed points, worn
        /// equipment, jewels, refine, artifacts, pets. The first-level total picks up only base,
        /// confirmed points, equipment colour attributes and jewels. Jewel attributes are converted
        /// with User.Me.CurHero's type. Attack speed is then 1.33333337 × (1 + AttackSpeed), so a
        /// 0.5 bonus gives 2.0 attacks per second.
        /// </summary>
        public void UpdateUniversalData()
        {
            this.finalAttribute = this.BaseFLAttribute.GetSLAttri(this.HeroType);
            this.finalFLAttribute = this.BaseFLAttribute;
            this.finalAttribute += this.userBaseFLAttribute.GetSLAttri(this.HeroType);
            this.finalFLAttribute += this.userBaseFLAttribute;
            foreach (EquipInfo info in this.EquipedList.Values)
            {
                if (info != null)
                {
                    this.finalAttribute += info.FinalAttribute;
                    this.finalFLAttribute += info.ColorAttribute;
                }
            }
            this.finalAttribute += Singleton<JewelManager>.Instance.GetJewelAttribute(this.MyJewelList).GetSLAttri(User.Me.CurHero.HeroType);
            this.finalFLAttribute += Singleton<JewelManager>.Instance.GetJewelAttribute(this.MyJewelList);
            foreach (RefineInfo refine in this.PosRefineData.Values)
            {
                this.finalAttribute += refine.GetCurFinalRefineAttri(this.HeroType);
            }
            foreach (ArtifactInfo artifact in this.ArtifactList)
            {
                this.finalAttribute += artifact.GetFinalAttribute();
            }
            foreach (KeyValuePair<ObscuredInt, PetInfo> pair in Singleton<PetManager>.Instance.CurrentPetSlot)
            {
                if (pair.Value != null)
                {
                    this.finalAttribute += pair.Value.GetAttribute();
                }
            }
            this.attackSpeed = 1.33333337f * (1f + this.finalAttribute.AttackSpeed);
        }

        /// <summary>
        /// Sums the bonus for one stat over all worn fashion pieces. Empty slots and pieces without
        /// that key add nothing, so no fashion returns 0.
        /// </summary>
        public float GetFashionBonus(SLAttri attriType)
        {
            float num = 0f;
            foreach (FashionInfo info in this.BodyFashionList.Values)
            {
                if (((info != null) && info.BonusDic.ContainsKey(attriType)))
                {
                    num += info.BonusDic[attriType];
                }
            }
            return num;
        }

        /// <summary>
        /// Clears the confirmed points and refunds 5 per level gained plus 100 per reborn level.
        /// For example, level 20 at reborn 2 gives 95 + 200 = 295. Pending points and saving are
        /// not handled here.
        /// </summary>
        public void ResetUserAttri()
        {
            this.userBaseFLAttribute.Clear();
            this.leftAttribute = (((this.CurLevel - 1) * 5) + (((int) Singleton<UpgradeManager>.Instance.ReBornLevel) * 100));
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Attri");
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ResetUserAttri");
        }

        /// <summary>
        /// Subtracts each threshold and levels up while experience covers it, granting 5 free
        /// points per level. For example, LevelUpDic[1] = 100 and [2] = 200, gaining 350 from level
        /// 1 with 0 experience, ends at level 3 with 50. At MaxLevel experience is clamped to
        /// threshold minus 1 and the loop stops.
        /// </summary>
        public void AddExp(float exp)
        {
            this.CurExp += exp;
            while (this.CurExp >= Singleton<CommonData>.Instance.LevelUpDic[this.CurLevel])
            {
                if ((this.CurLevel >= Singleton<CommonData>.Instance.MaxLevel) && (this.CurExp >= Singleton<CommonData>.Instance.LevelUpDic[this.CurLevel]))
                {
                    this.CurExp = Singleton<CommonData>.Instance.LevelUpDic[this.CurLevel] - 1f;
                    break;
                }
                this.CurExp -= Singleton<CommonData>.Instance.LevelUpDic[this.CurLevel];
                this.CurLevel += 1;
                this.leftAttribute += 5;
                Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Attri");
                Singleton<UserDataEventManager>.Instance.OnValueChange((int) (this.CurLevel - 1), (object) this.CurLevel, "LevelUp");
                DataAnalysisManager.SharedInstance.SetLevel(CurLevel);
            }
            
            this.SaveCommonData();
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, this.CurExp, "GainExp");
        }

        /// <summary>
        /// The diamond cost is looked up by the current capacity before it grows by 10, so a bag of
        /// 50 pays EnlargeBagCost[50] and becomes 60.
        /// </summary>
        public void EnlargeBagCap()
        {
            this.Diamond -= Singleton<CommonData>.Instance.EnlargeBagCost[this.BagCapacity];
            this.BagCapacity += 10;
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "EnlargeBagCap");
        }

        public string HeroUUID { get; set; }

        /// <summary>
        /// Prefix for this hero's PlayerPrefs keys, used for the forge cost and item strings.
        /// </summary>
        public string BaseKey =>
            this.HeroUUID;

        /// <summary>
        /// Sets the common progress to new-hero defaults through the fields, so no events fire.
        /// Diamond and friend coins are left as they are.
        /// </summary>
        public void InitCommonData()
        {
            this.IsAutoSkill = false;
            this.BagCapacity = 50;
            this.curMaxStage = 1;
            this.leftAttribute = 0;
            this.CurLevel = 1;
            this.CurExp = 0f;
            this.gold = 0f;
            this.meltValue = 0;
            this.currentHonour = 0;
            this.totalHonour = 0;
        }

        /// <summary>
        /// Stores free plus pending points as LeftAttribute, so unconfirmed allocations come back
        /// as free points after a reload. For example, 3 free and 7 pending saves 10. It writes
        /// locally, pushes to the server, and returns the record.
        /// </summary>
        public HeroCommonSaveData SaveCommonData()
        {
            HeroCommonSaveData outHeroCommonData = new HeroCommonSaveData();
            outHeroCommonData.BagCapacity = this.BagCapacity;
            outHeroCommonData.CurMaxStage = this.CurMaxStage;
            outHeroCommonData.LeftAttribute = (int)this.leftAttribute + (int)this.unSavedAttriNum;
            outHeroCommonData.CurLevel = this.CurLevel;
            outHeroCommonData.CurExp = this.CurExp;
            outHeroCommonData.Gold = this.Gold;
            outHeroCommonData.FriendCoin = this.FriendCoin;
            outHeroCommonData.MeltValue = this.MeltValue;
            outHeroCommonData.CurrentHonour = this.currentHonour;
            outHeroCommonData.TotalHonour = this.totalHonour;
            outHeroCommonData.UserHeroName = this.UserHeroName;
            outHeroCommonData.Diamond = this.diamond;
            outHeroCommonData.StageChestGetData = this.StageChestGetList;
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_CommonSaveData", outHeroCommonData);
            Singleton<ServerDataManager>.Instance.SaveHeroCommonData(outHeroCommonData);
            return outHeroCommonData;
        }

        /// <summary>
        /// A missing chest list loads as an empty list. The pending count is not restored and stays
        /// 0.
        /// </summary>
        public void LoadCommonData()
        {
            HeroCommonSaveData heroCommonInfo = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroData<HeroCommonSaveData>("_CommonSaveData");
            this.BagCapacity = heroCommonInfo.BagCapacity;
            this.curMaxStage = heroCommonInfo.CurMaxStage;
            this.leftAttribute = heroCommonInfo.LeftAttribute;
            this.CurLevel = heroCommonInfo.CurLevel;
            this.CurExp = heroCommonInfo.CurExp;
            this.gold = heroCommonInfo.Gold;
            this.friendCoin = heroCommonInfo.FriendCoin;
            this.meltValue = heroCommonInfo.MeltValue;
            this.currentHonour = heroCommonInfo.CurrentHonour;
            this.totalHonour = heroCommonInfo.TotalHonour;
            this.diamond = heroCommonInfo.Diamond;
            this.StageChestGetList = heroCommonInfo.StageChestGetData == null ? new List<int>() : heroCommonInfo.StageChestGetData;
        }

        public void InitGeniusData()
        {
        }

        /// <summary>
        /// Writes four local keys and sends the same lists to the server. Only occupied slots are
        /// saved, as slot-to-genius-id pairs.
        /// </summary>
        public void SaveGeniusData()
        {            
            List<GeniusSaveData> outGeSaveDataList = new List<GeniusSaveData>();
            foreach (GeniusInfo info in this.GeniusList)
            {
                outGeSaveDataList.Add(info.GetSaveData());
            }
            List<GeniusSlotSaveData> outGsDataList = new List<GeniusSlotSaveData>();
            foreach (KeyValuePair<int, GeniusInfo> pair in this.GeniusSlotInfo)
            {
                if (pair.Value != null)
                {
                    outGsDataList.Add(new GeniusSlotSaveData(pair.Key, pair.Value.Id));
                }
            }

            List<GeniusFragSaveData> outGfDataList = new List<GeniusFragSaveData>();
            foreach (KeyValuePair<int, int> pair in this.GeniusFragList)
            {
                outGfDataList.Add(new GeniusFragSaveData(pair.Key, pair.Value));
            }

            List<ChestGenuisInfo> outCgDataList = new List<ChestGenuisInfo>();
            foreach (ChestGenuisInfo info in this.ChestGeniusList)
            {
                outCgDataList.Add(info);
            }

            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_GeniusSaveData", outGeSaveDataList);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_GeniusSlotSaveData", outGsDataList);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_GeniusFragSaveData", outGfDataList);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_GeniusChestSaveData", outCgDataList);

            Singleton<ServerDataManager>.Instance.SaveHeroGeniusData(outGeSaveDataList, outGsDataList, outGfDataList, outCgDataList);
        }

        public void LoadGeniusData()
        {
            List<GeniusSaveData> geSaveDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<GeniusSaveData>("_GeniusSaveData");
            List<GeniusSlotSaveData> gsDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<GeniusSlotSaveData>("_GeniusSlotSaveData");
            List<GeniusFragSaveData> gfDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<GeniusFragSaveData>("_GeniusFragSaveData");
            List<ChestGenuisInfo> cgDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<ChestGenuisInfo>("_GeniusChestSaveData");

            this.LoadGeniusData(geSaveDataList, gsDataList, gfDataList, cgDataList);
        }

        /// <summary>
        /// Rebuilds GeniusList and the chest list from scratch. Slots are resolved by genius id and
        /// become null when the id is not in the list. Slots and fragment ids missing from the data
        /// keep their current values. A null or empty list skips its section.
        /// </summary>
        public void LoadGeniusData(List<GeniusSaveData> geSaveDataList, List<GeniusSlotSaveData> gsDataList, List<GeniusFragSaveData> gfDataList, List<ChestGenuisInfo> cgDataList)
        {
            this.GeniusList.Clear();
            if ((geSaveDataList != null) && (geSaveDataList.Count > 0))
            {
                foreach (GeniusSaveData data in geSaveDataList)
                {
                    this.GeniusList.Add(new GeniusInfo(data));
                }
            }
            if ((gsDataList != null) && (gsDataList.Count > 0))
            {
                using (List<GeniusSlotSaveData>.Enumerator enumerator = gsDataList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        GeniusSlotSaveData gsData = enumerator.Current;
                        this.GeniusSlotInfo[gsData.SlotID] = this.GeniusList.Find(g => (g.Id == gsData.GeniusID));
                    }
                }
            }
            if ((gfDataList != null) && (gfDataList.Count > 0))
            {
                foreach (GeniusFragSaveData fragData in gfDataList)
                {
                    this.GeniusFragList[fragData.GeniusID] = fragData.CurNum;
                }
            }

            ChestGeniusList.Clear();
            if ((cgDataList != null) && (cgDataList.Count > 0))
            {
                foreach (ChestGenuisInfo data in cgDataList)
                {
                    ChestGeniusList.Add(data);
                }
            }
        }

        public void InitEquipData()
        {
        }
        
        /// <summary>
        /// Builds the same data as the parameterless overload and stores it locally, but hands the
        /// lists and cost string back through the out parameters instead of calling the server.
        /// </summary>
        public void SaveEquipData(out List<EquipSaveData> epBagSaveData, out List<EquipSaveData> epWearSaveData, out List<EquipSaveData> forgeEquipData, out string forgeCost)
        {
            List<EquipSaveData> bagList = new List<EquipSaveData>();
            foreach (EquipInfo info in this.BagEquipList)
            {
                bagList.Add(info.GetSaveData());
            }
            epBagSaveData = bagList;
            List<EquipSaveData> wearList = new List<EquipSaveData>();
            foreach (EquipInfo info in this.EquipedList.Values)
            {
                if (info != null)
                {
                    wearList.Add(info.GetSaveData());
                }
            }
            epWearSaveData = wearList;
            List<EquipSaveData> forgeList = new List<EquipSaveData>();
            foreach (EquipInfo info in this.MakeEquipList.Values)
            {
                if (info != null)
                {
                    forgeList.Add(info.GetSaveData());
                }
            }
            forgeEquipData = forgeList;
            StringBuilder builder = new StringBuilder();
            builder.Append(this.MakeEquipMeltCost[1]);
            builder.Append(",");
            builder.Append(this.MakeEquipMeltCost[2]);
            builder.Append(",");
            builder.Append(this.MakeEquipMeltCost[3]);

            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_BagEquipSaveData", bagList);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_WearEquipSaveData", wearList);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_ForgeEquipSaveData", forgeList);
            PlayerPrefs.SetString(this.BaseKey + "_ForgeEquipCostSaveData", builder.ToString());

            forgeCost = builder.ToString();
        }

        /// <summary>
        /// Bag, worn and forge items go to local save keys. The forge costs go to PlayerPrefs as
        /// "c1,c2,c3", for example "0,15,40", and everything is pushed to the server.
        /// MakeEquipMeltCost must contain keys 1 to 3.
        /// </summary>
        public void SaveEquipData()
        {
            List<EquipSaveData> bagList = new List<EquipSaveData>();
            foreach (EquipInfo info in this.BagEquipList)
            {
                bagList.Add(info.GetSaveData());
            }
            List<EquipSaveData> wearList = new List<EquipSaveData>();
            foreach (EquipInfo info in this.EquipedList.Values)
            {
                if (info != null)
                {
                    wearList.Add(info.GetSaveData());
                }
            }
            List<EquipSaveData> forgeList = new List<EquipSaveData>();
            foreach (EquipInfo info in this.MakeEquipList.Values)
            {
                if (info != null)
                {
                    forgeList.Add(info.GetSaveData());
                }
            }
            StringBuilder builder = new StringBuilder();
            builder.Append(this.MakeEquipMeltCost[1]);
            builder.Append(",");
            builder.Append(this.MakeEquipMeltCost[2]);
            builder.Append(",");
            builder.Append(this.MakeEquipMeltCost[3]);
            
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_BagEquipSaveData", bagList);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_WearEquipSaveData", wearList);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_ForgeEquipSaveData", forgeList);
            PlayerPrefs.SetString(this.BaseKey + "_ForgeEquipCostSaveData", builder.ToString());

            Singleton<ServerDataManager>.Instance.SaveHeroEquipData(bagList, wearList, forgeList, builder.ToString());
        }

        public void LoadEquipData()
        {            
            List<EquipSaveData> epBagSaveDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EquipSaveData>("_BagEquipSaveData");
            List<EquipSaveData> epWearSaveDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EquipSaveData>("_WearEquipSaveData");
            List<EquipSaveData> forgeEquipDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EquipSaveData>("_ForgeEquipSaveData");
            string forgeCostData = PlayerPrefs.GetString(this.BaseKey + "_ForgeEquipCostSaveData");

            this.LoadEquipData(epBagSaveDataList, epWearSaveDataList, forgeEquipDataList, forgeCostData);
        }

        /// <summary>
        /// Rebuilds the bag. Worn items go to the slot named by their own position, and other slots
        /// keep their current contents. Forge items fill slots 1, 2, 3 in list order. Up to three
        /// costs are parsed, so an empty cost string fails int.Parse. Each item is bound to
        /// User.Me.CurHero.
        /// </summary>
        public void LoadEquipData(List<EquipSaveData> epBagSaveDataList, List<EquipSaveData> epWearSaveDataList, List<EquipSaveData> forgeEquipDataList, string forgeCostData)
        {
            this.BagEquipList.Clear();
            if ((epBagSaveDataList != null) && (epBagSaveDataList.Count > 0))
            {
                foreach (EquipSaveData data in epBagSaveDataList)
                {
                    this.BagEquipList.Add(new EquipInfo(data, User.Me.CurHero));
                }
            }
            if ((epWearSaveDataList != null) && (epWearSaveDataList.Count > 0))
            {
                foreach (EquipSaveData data in epWearSaveDataList)
                {
                    EquipInfo info = new EquipInfo(data, User.Me.CurHero);
                    this.EquipedList[info.EquipPosition] = info;
                }
            }
            if ((forgeEquipDataList != null) && (forgeEquipDataList.Count > 0))
            {
                int num = 1;
                foreach (EquipSaveData data in forgeEquipDataList)
                {
                    EquipInfo info = new EquipInfo(data, User.Me.CurHero);
                    this.MakeEquipList[num] = info;
                    num++;
                }
            }
            string[] strArray = forgeCostData.Split(new char[] { ',' });
            for (int i = 0; (i < strArray.Length) && (i < 3); i++)
            {
                this.MakeEquipMeltCost[i + 1] = int.Parse(strArray[i]);
            }
        }

        /// <summary>
        /// Saves bag and worn fashion under separate keys. Worn pieces are saved only for occupied
        /// slots.
        /// </summary>
        public void SaveFashionData()
        {
            List<FashionSaveData> bagFashionSaveData = new List<FashionSaveData>();
            foreach (FashionInfo info in this.BagFashionList)
            {
                bagFashionSaveData.Add(info.GetSaveData());
            }
            List<FashionSaveData> faWearSaveData = new List<FashionSaveData>();
            foreach (FashionInfo info in this.BodyFashionList.Values)
            {
                if (info != null)
                {
                    faWearSaveData.Add(info.GetSaveData());
                }
            }
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_BagFashionSaveData", bagFashionSaveData);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_WearFashionSaveData", faWearSaveData);
            Singleton<ServerDataManager>.Instance.SaveHeroFashionData(bagFashionSaveData, faWearSaveData);
        }

        public void LoadFashionData()
        {
            List<FashionSaveData> bagFashionSaveDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<FashionSaveData>("_BagFashionSaveData");
            List<FashionSaveData> faWearSaveDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<FashionSaveData>("_WearFashionSaveData");
            this.LoadFashionData(bagFashionSaveDataList, faWearSaveDataList);
        }

        /// <summary>
        /// Each entry becomes a fresh copy from the fashion manager by id, so a worn piece is a
        /// different object from its bag counterpart. Slots not named in the data keep their
        /// current contents.
        /// </summary>
        public void LoadFashionData(List<FashionSaveData> bagFashionSaveDataList, List<FashionSaveData> faWearSaveDataList)
        {
            this.BagFashionList.Clear();
            if ((bagFashionSaveDataList != null) && (bagFashionSaveDataList.Count > 0))
            {
                foreach (FashionSaveData saveData in bagFashionSaveDataList)
                {
                    this.BagFashionList.Add(Singleton<FashionManager>.Instance.GetFashionCopy(saveData.FashionId));
                }
            }
            if ((faWearSaveDataList != null) && (faWearSaveDataList.Count > 0))
            {
                foreach (FashionSaveData saveData in faWearSaveDataList)
                {
                    FashionInfo fashion = Singleton<FashionManager>.Instance.GetFashionCopy(saveData.FashionId);
                    this.BodyFashionList[fashion.FaPosition] = fashion;
                }
            }
        }

        /// <summary>
        /// Gives a new hero the first three skills of its type as copies and puts them in slots 1
        /// to 3. The skill manager list must have at least three entries, and each GainSkill and
        /// EquipSkill call saves skill data.
        /// </summary>
        public void InitSkillData()
        {
            List<SkillInfo> heroAllSkillList = Singleton<SkillManager>.Instance.GetHeroAllSkillList(this.HeroType);
            SkillInfo firstSkill = heroAllSkillList[0].GetCopy();
            this.GainSkill(firstSkill);
            this.EquipSkill(1, firstSkill);
            SkillInfo secondSkill = heroAllSkillList[1].GetCopy();
            this.GainSkill(secondSkill);
            this.EquipSkill(2, secondSkill);
            SkillInfo thirdSkill = heroAllSkillList[2].GetCopy();
            this.GainSkill(thirdSkill);
            this.EquipSkill(3, thirdSkill);
        }
        /// <summary>
        /// Writes skill and slot data locally and returns them through the out parameters without
        /// calling the server.
        /// </summary>
        public void SaveSkillData(out List<SkillSaveData> outSkillSaveData, out List<SkillSlotSaveData> outssDataList)
        {
            List<SkillSaveData> list = new List<SkillSaveData>();
            foreach (SkillInfo info in this.SkillList)
            {
                list.Add(info.GetSaveData());
            }
            List<SkillSlotSaveData> slotList = new List<SkillSlotSaveData>();
            foreach (KeyValuePair<int, SkillInfo> pair in this.SkillSlotInfo)
            {
                if (pair.Value != null)
                {
                    slotList.Add(new SkillSlotSaveData(pair.Key, pair.Value.Id));
                }
            }

            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_SkillSaveData", list);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_SkillSlotSaveData", slotList);
            outSkillSaveData = list;
            outssDataList = slotList;
        }

        public void SaveSkillData()
        {
            List<SkillSaveData> list = new List<SkillSaveData>();
            foreach (SkillInfo info in this.SkillList)
            {
                list.Add(info.GetSaveData());
            }
            List<SkillSlotSaveData> slotList = new List<SkillSlotSaveData>();
            foreach (KeyValuePair<int, SkillInfo> pair in this.SkillSlotInfo)
            {
                if (pair.Value != null)
                {
                    slotList.Add(new SkillSlotSaveData(pair.Key, pair.Value.Id));
                }
            }

            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_SkillSaveData", list);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_SkillSlotSaveData", slotList);
            Singleton<ServerDataManager>.Instance.SaveHeroSkillData(list, slotList);
        }

        public void LoadSkillData()
        {
            List<SkillSaveData> skillSaveDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<SkillSaveData>("_SkillSaveData");
            List<SkillSlotSaveData> ssDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<SkillSlotSaveData>("_SkillSlotSaveData");
            this.LoadSkillData(skillSaveDataList, ssDataList);
        }

        /// <summary>
        /// Rebuilds SkillList from the saved data, then resolves each slot by skill id and selects
        /// that skill. A slot entry whose id is not in SkillList gives null, and Select then
        /// throws.
        /// </summary>
        public void LoadSkillData(List<SkillSaveData> skillSaveDataList, List<SkillSlotSaveData> ssDataList)
        {
            this.SkillList.Clear();
            if ((skillSaveDataList != null) && (skillSaveDataList.Count > 0))
            {
                foreach (SkillSaveData data in skillSaveDataList)
                {
                    SkillInfo item = new SkillInfo(data);
                    this.SkillList.Add(item);
                }
            }
            if ((ssDataList != null) && (ssDataList.Count > 0))
            {
                using (List<SkillSlotSaveData>.Enumerator enumerator = ssDataList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        SkillSlotSaveData ssData = enumerator.Current;
                        SkillInfo s = this.SkillList.Find(sInfo => (sInfo.Id == ssData.SkillID));
                        this.SkillSlotInfo[ssData.SlotID] = s;
                        s.Select(ssData.SlotID);
                    }
                }
            }
        }
        public void InitRefineData()
        {
        }

        /// <summary>
        /// Saves each position as its enum name with level and rank. The server call reads its data
        /// elsewhere.
        /// </summary>
        public void SaveRefineData()
        {
            List<RefineAttriSaveData> saveDataList = new List<RefineAttriSaveData>();
            foreach (RefineInfo info in this.PosRefineData.Values)
            {
                RefineAttriSaveData data = new RefineAttriSaveData();
                data.Position = info.EquipPosition.ToString();
                data.CurrentLevel = info.CurLevel;
                data.CurrentRank = info.CurRank;
                saveDataList.Add(data);
            }

            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_RefineSaveData", saveDataList);
            Singleton<ServerDataManager>.Instance.SaveHeroRefineData();
        }

        /// <summary>
        /// Clears first, so an empty or missing save leaves no refine entries at all. Duplicate
        /// positions in the data throw on Add, and position names must parse to EquipPos.
        /// </summary>
        public void LoadRefineData()
        {
            this.PosRefineData.Clear();
            List<RefineAttriSaveData> list = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<RefineAttriSaveData>("_RefineSaveData");
            if ((list != null) && (list.Count > 0))
            {
                foreach (RefineAttriSaveData data in list)
                {
                    EquipPos key = (EquipPos) Enum.Parse(typeof(EquipPos), data.Position);
                    this.PosRefineData.Add(key, new RefineInfo(data));
                }
            }
        }

        public void InitItemData()
        {
        }

        /// <summary>
        /// Serializes every item as "id#count" joined by commas, trimming the final comma. For
        /// example, item 101 with 3 and 102 with 0 gives "101#3,102#0". An empty item map makes the
        /// Substring length -1.
        /// </summary>
        public void SaveItemData(out string outSaveData)
        { 
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<ItemInfo, int> pair in this.ItemInfoList)
            {
                builder.Append(pair.Key.ID);
                builder.Append("#");
                builder.Append(pair.Value);
                builder.Append(",");
            }
            string str = builder.ToString();
            str = str.Substring(0, str.Length - 1);
            PlayerPrefs.SetString(this.BaseKey + "_ItemSaveData", str);

            outSaveData = str;
        }

        public void SaveItemData()
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<ItemInfo, int> pair in this.ItemInfoList)
            {
                builder.Append(pair.Key.ID);
                builder.Append("#");
                builder.Append(pair.Value);
                builder.Append(",");
            }
            string str = builder.ToString();
            str = str.Substring(0, str.Length - 1);
            PlayerPrefs.SetString(this.BaseKey + "_ItemSaveData", str);

            Singleton<ServerDataManager>.Instance.SaveHeroItemData(str);
        }

        /// <summary>
        /// Parses the "id#count" pairs written by SaveItemData. Each id must exist in AllItemDic,
        /// and items not in the string keep their current count.
        /// </summary>
        public void LoadItemData()
        {
            if (PlayerPrefs.HasKey(this.BaseKey + "_ItemSaveData"))
            {
                string str = PlayerPrefs.GetString(this.BaseKey + "_ItemSaveData");
                string[] strArray = str.Split(new char[] { ',' });
                for (int i = 0; i < strArray.Length; i++)
                {
                    string[] itemEntry = strArray[i].Split(new char[] { '#' });
                    int key = int.Parse(itemEntry[0]);
                    int count = int.Parse(itemEntry[1]);
                    this.ItemInfoList[Singleton<ItemManager>.Instance.AllItemDic[key]] = count;
                }
            }
        }

        public void InitAttriData()
        {
        }

        /// <summary>
        /// Writes the six confirmed attribute values locally and returns them through the out
        /// parameter without calling the server.
        /// </summary>
        public void SaveAttriData(out UserAttriSaveData outSaveData)
        {
            UserAttriSaveData data = new UserAttriSaveData();
            data.Strength = this.userBaseFLAttribute.Strength;
            data.Spirit = this.userBaseFLAttribute.Spirit;
            data.Intelligence = this.userBaseFLAttribute.Intelligence;
            data.Agility = this.userBaseFLAttribute.Agility;
            data.Stamina = this.userBaseFLAttribute.Stamina;
            data.Luck = this.userBaseFLAttribute.Luck;

            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_UserAttriSaveData", data);

            outSaveData = data;
        }

        public void SaveAttriData()
        {
            UserAttriSaveData data = new UserAttriSaveData();
            data.Strength = this.userBaseFLAttribute.Strength;
            data.Spirit = this.userBaseFLAttribute.Spirit;
            data.Intelligence = this.userBaseFLAttribute.Intelligence;
            data.Agility = this.userBaseFLAttribute.Agility;
            data.Stamina = this.userBaseFLAttribute.Stamina;
            data.Luck = this.userBaseFLAttribute.Luck;

            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_UserAttriSaveData", data);
            Singleton<ServerDataManager>.Instance.SaveHeroAttriData(this.userBaseFLAttribute);
        }

        /// <summary>
        /// Writes into the existing userBaseFLAttribute, which InitClassData creates.
        /// </summary>
        public void LoadAttriData()
        {
            UserAttriSaveData data = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroData<UserAttriSaveData>("_UserAttriSaveData");
            this.userBaseFLAttribute.Strength = data.Strength;
            this.userBaseFLAttribute.Spirit = data.Spirit;
            this.userBaseFLAttribute.Intelligence = data.Intelligence;
            this.userBaseFLAttribute.Agility = data.Agility;
            this.userBaseFLAttribute.Stamina = data.Stamina;
            this.userBaseFLAttribute.Luck = data.Luck;
        }

        public void InitArtifactData()
        {
        }

        /// <summary>
        /// Saves each held artifact's own save record locally and on the server.
        /// </summary>
        public void SaveArtifactData()
        {
            List<ArtifactSaveData> saveDataList = new List<ArtifactSaveData>();
            foreach (ArtifactInfo info in this.ArtifactList)
            {
                saveDataList.Add(info.GetSaveData());
            }

            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_ArtifactSaveData", saveDataList);
            Singleton<ServerDataManager>.Instance.SaveHeroArtifactData(saveDataList);
        }

        /// <summary>
        /// Clears and rebuilds the artifact list, so an empty save leaves no artifacts.
        /// </summary>
        public void LoadArtifactData()
        {
            this.ArtifactList.Clear();
            List<ArtifactSaveData> list = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<ArtifactSaveData>("_ArtifactSaveData");
            if ((list != null) && (list.Count > 0))
            {
                foreach (ArtifactSaveData saveData in list)
                {
                    this.ArtifactList.Add(new ArtifactInfo(saveData));
                }
            }
        }

        public void InitDungeonData()
        {
        }

        /// <summary>
        /// Saves every dungeon as an id and pass stage pair, locally and to the server.
        /// </summary>
        public void SaveDungeonData()
        {
            List<DungeonSaveData> saveDataList = new List<DungeonSaveData>();
            foreach (KeyValuePair<int, int> pair in this.DungeonPassList)
            {
                DungeonSaveData data = new DungeonSaveData();
                data.DungeonId = pair.Key;
                data.PassStageId = pair.Value;
                saveDataList.Add(data);
            }

            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_DungeonSaveData", saveDataList);
            Singleton<ServerDataManager>.Instance.SaveHeroDungeonData(saveDataList);
        }

        /// <summary>
        /// Overwrites the pass stage for each saved dungeon id. Dungeons absent from the save keep
        /// their current value.
        /// </summary>
        public void LoadDungeonData()
        {
            List<DungeonSaveData> list = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<DungeonSaveData>("_DungeonSaveData");
            list.ForEach(delegate (DungeonSaveData duSaveData)
            {
                this.DungeonPassList[duSaveData.DungeonId] = duSaveData.PassStageId;
            });
        }

        /// <summary>
        /// Creates every fixed slot key with an empty value: 8 equipment positions, 3 forge slots
        /// with cost 0, 6 fashion positions, 3 skill slots, 8 refine entries and 6 genius slots. It
        /// also adds a zero count for every item and genius fragment and pass stage 1 for every
        /// dungeon. Only EquipedList is cleared first, so a second call throws on duplicate keys in
        /// the other dictionaries.
        /// </summary>
        protected void InitClassData()
        {
            this.EquipedList.Clear();
            this.EquipedList.Add(EquipPos.Armour, null);
            this.EquipedList.Add(EquipPos.Boots, null);
            this.EquipedList.Add(EquipPos.Glove, null);
            this.EquipedList.Add(EquipPos.Helmet, null);
            this.EquipedList.Add(EquipPos.Necklace, null);
            this.EquipedList.Add(EquipPos.OHWeapon, null);
            this.EquipedList.Add(EquipPos.Ring, null);
            this.EquipedList.Add(EquipPos.Weapon, null);

            this.MakeEquipList.Add(1, null);
            this.MakeEquipList.Add(2, null);
            this.MakeEquipList.Add(3, null);
            this.MakeEquipMeltCost.Add(1, 0);
            this.MakeEquipMeltCost.Add(2, 0);
            this.MakeEquipMeltCost.Add(3, 0);

            this.BodyFashionList.Add(FashionPos.Belt, null);
            this.BodyFashionList.Add(FashionPos.Bracer, null);
            this.BodyFashionList.Add(FashionPos.Helmet, null);
            this.BodyFashionList.Add(FashionPos.Mask, null);
            this.BodyFashionList.Add(FashionPos.Weapon, null);
            this.BodyFashionList.Add(FashionPos.Wing, null);

            List<ItemInfo> itemList = Singleton<ItemManager>.Instance.AllItemDic.Values.ToList<ItemInfo>();
            itemList.ForEach(delegate (ItemInfo item)
            {
                this.ItemInfoList.Add(item, 0);
            });

            this.SkillSlotInfo.Add(1, null);
            this.SkillSlotInfo.Add(2, null);
            this.SkillSlotInfo.Add(3, null);

            this.PosRefineData.Add(EquipPos.Armour, new RefineInfo(EquipPos.Armour));
            this.PosRefineData.Add(EquipPos.Boots, new RefineInfo(EquipPos.Boots));
            this.PosRefineData.Add(EquipPos.Glove, new RefineInfo(EquipPos.Glove));
            this.PosRefineData.Add(EquipPos.Helmet, new RefineInfo(EquipPos.Helmet));
            this.PosRefineData.Add(EquipPos.Necklace, new RefineInfo(EquipPos.Necklace));
            this.PosRefineData.Add(EquipPos.OHWeapon, new RefineInfo(EquipPos.OHWeapon));
            this.PosRefineData.Add(EquipPos.Ring, new RefineInfo(EquipPos.Ring));
            this.PosRefineData.Add(EquipPos.Weapon, new RefineInfo(EquipPos.Weapon));

            Singleton<GeniusManager>.Instance.AllGeniusList.ForEach(delegate (GeniusInfo geInfo)
            {
                this.GeniusFragList.Add(geInfo.Id, 0);
            });

            this.GeniusSlotInfo.Add(1, null);
            this.GeniusSlotInfo.Add(2, null);
            this.GeniusSlotInfo.Add(3, null);
            this.GeniusSlotInfo.Add(4, null);
            this.GeniusSlotInfo.Add(5, null);
            this.GeniusSlotInfo.Add(6, null);

            foreach (int key in Singleton<DungeonManager>.Instance.AllDungeonList.Keys)
            {
                this.DungeonPassList.Add(key, 1);
            }
            this.userBaseFLAttribute = new FLAttribute();
        }

        /// <summary>
        /// Prepares a brand-new hero. Of these steps, only InitSkillData and InitCommonData change
        /// state here, and the skill step saves skill data as it equips.
        /// </summary>
        public void InitHeroData()
        {
            this.InitAttriData();
            this.InitGeniusData();
            this.InitEquipData();
            this.InitSkillData();
            this.InitRefineData();
            this.InitArtifactData();
            this.InitCommonData();
            this.InitItemData();
        }

        /// <summary>
        /// Every save step also pushes its section to the server.
        /// </summary>
        public void SaveHeroData()
        {
            this.SaveAttriData();
            this.SaveGeniusData();
            this.SaveEquipData();
            this.SaveSkillData();
            this.SaveRefineData();
            this.SaveArtifactData();
            this.SaveCommonData();
            this.SaveItemData();
            this.SaveDungeonData();
            this.SaveFashionData();
        }

        /// <summary>
        /// Restores all sections from local storage. LoadCommonData sets the level and stage fields
        /// directly, so no change events fire.
        /// </summary>
        public void LoadHeroData()
        {
            this.LoadAttriData();
            this.LoadGeniusData();
            this.LoadEquipData();
            this.LoadSkillData();
            this.LoadRefineData();
            this.LoadArtifactData();
            this.LoadCommonData();
            this.LoadItemData();
            this.LoadDungeonData();
            this.LoadFashionData();
        }

        /// <summary>
        /// Triggers a full power refresh and turns on auto skill only when the best stage is above
        /// 8.
        /// </summary>
        public void RefreshData()
        {
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "RefreshAll");
            if (((int)Singleton<GameStatisticsData>.Instance.MaxStage) > 8)
                this.IsAutoSkill = true;
            else this.IsAutoSkill = false;
        }

        /// <summary>
        /// Restores the hero from the server JSON sections. The common currencies and LeftAttribute
        /// go through their property setters, and each currency setter raises an event and runs
        /// SaveCommonData, so the local common save is rewritten several times during the load.
        /// Equipment, fashion, genius and skills reuse the list-based load overloads.
        /// </summary>
        public void LoadServerData(LitJson.JsonData data)
        {
            LitJson.JsonData commonData = data["heroCommonData"];
            this.BagCapacity = int.Parse(commonData["BagCapacity"].ToString());
            this.curMaxStage = int.Parse(commonData["CurMaxStage"].ToString());
            this.LeftAttribute = int.Parse(commonData["LeftAttribute"].ToString());
            this.CurLevel = int.Parse(commonData["CurLevel"].ToString());
            this.CurExp = float.Parse(commonData["CurExp"].ToString());
            this.Gold = float.Parse(commonData["Gold"].ToString());
            this.MeltValue = int.Parse(commonData["MeltValue"].ToString());
            this.CurrentHonour = int.Parse(commonData["CurrentHonour"].ToString());
            this.TotalHonour = int.Parse(commonData["TotalHonour"].ToString());
            this.FriendCoin = int.Parse(commonData["FriendCoin"].ToString());
            this.Diamond = int.Parse(commonData["Diamond"].ToString());
            this.StageChestGetList = DBHelper.GetIntListFromString(commonData["StageChestData"].ToString());

            LitJson.JsonData equipData = data["heroEquipData"];
            List<EquipSaveData> epBagSaveDataList = JsonHelper.JsonToClasses<EquipSaveData>(equipData["BagEquipData"].ToString());
            List<EquipSaveData> epWearSaveDataList = JsonHelper.JsonToClasses<EquipSaveData>(equipData["WearEquipData"].ToString());
            List<EquipSaveData> forgeEquipDataList = JsonHelper.JsonToClasses<EquipSaveData>(equipData["ForgeEquipData"].ToString());            
            string forgeCostData = equipData["ForgeCostData"].ToString();

            this.LoadEquipData(epBagSaveDataList, epWearSaveDataList, forgeEquipDataList, forgeCostData);
                        
            LitJson.JsonData fashionData = data["heroFashionData"];
            List<FashionSaveData> bagFashionSaveDataList = JsonHelper.JsonToClasses<FashionSaveData>(fashionData["BagFashionData"].ToString());
            List<FashionSaveData> faWearSaveDataList = JsonHelper.JsonToClasses<FashionSaveData>(fashionData["WearFashionData"].ToString());
            this.LoadFashionData(bagFashionSaveDataList, faWearSaveDataList);

            LitJson.JsonData geniusData = data["heroGeniusData"];
            List<GeniusSaveData> geSaveDataList = JsonHelper.JsonToClasses<GeniusSaveData>(geniusData["GeniusData"].ToString());
            List<GeniusSlotSaveData> gsDataList = JsonHelper.JsonToClasses<GeniusSlotSaveData>(geniusData["GeniusSlotData"].ToString());
            List<GeniusFragSaveData> gfDataList = JsonHelper.JsonToClasses<GeniusFragSaveData>(geniusData["GeniusFragData"].ToString());
            List<ChestGenuisInfo> cgDataList = JsonHelper.JsonToClasses<ChestGenuisInfo>(geniusData["GeniusChestData"].ToString());

            this.LoadGeniusData(geSaveDataList, gsDataList, gfDataList, cgDataList);

            LitJson.JsonData skillInfo = data["heroSkillData"];
            List<SkillSaveData> skillSaveDataList = JsonHelper.JsonToClasses<SkillSaveData>(skillInfo["SkillData"].ToString());
            List<SkillSlotSaveData> ssDataList = JsonHelper.JsonToClasses<SkillSlotSaveData>(skillInfo["SkillSlotData"].ToString());

            this.LoadSkillData(skillSaveDataList, ssDataList);

            this.PosRefineData.Clear();
            LitJson.JsonData posRefineDataList = data["heroRefineData"];
            // SetJsonType converts a section that is not already an array into an empty array, so
            // Count is 0 instead of failing. Refine entries are parsed here rather than through
            // LoadRefineData.
            posRefineDataList.SetJsonType(JsonType.Array);
            for(int i = 0; i < posRefineDataList.Count; i++)
            {
                LitJson.JsonData posRefineData = posRefineDataList[i];

                RefineAttriSaveData refineSaveData = new RefineAttriSaveData();
                refineSaveData.Position = posRefineData["Position"].ToString();
                refineSaveData.CurrentLevel = int.Parse(posRefineData["CurrentLevel"].ToString());
                refineSaveData.CurrentRank = int.Parse(posRefineData["CurrentRank"].ToString());
                EquipPos key = (EquipPos)Enum.Parse(typeof(EquipPos), refineSaveData.Position);
                this.PosRefineData.Add(key, new RefineInfo(refineSaveData));
            }

            // Uses the same "id#count" format as SaveItemData. Items not present in the string
            // keep their current count.
            LitJson.JsonData itemData = data["heroItemData"];
            string str = itemData["ItemData"].ToString();
            string[] strArray = str.Split(new char[] { ',' });
            for (int i = 0; i < strArray.Length; i++)
            {
                string[] itemEntry = strArray[i].Split(new char[] { '#' });
                int itemId = int.Parse(itemEntry[0]);
                int count = int.Parse(itemEntry[1]);
                this.ItemInfoList[Singleton<ItemManager>.Instance.AllItemDic[itemId]] = count;
            }

            // Replaces the confirmed attributes with a fresh object filled from the server values.
            LitJson.JsonData attriData = data["heroAttriData"];
            this.userBaseFLAttribute = new FLAttribute();
            this.userBaseFLAttribute.Strength = float.Parse(attriData["Strength"].ToString());
            this.userBaseFLAttribute.Spirit = float.Parse(attriData["Spirit"].ToString());
            this.userBaseFLAttribute.Intelligence = float.Parse(attriData["Intelligence"].ToString());
            this.userBaseFLAttribute.Agility = float.Parse(attriData["Agility"].ToString());
            this.userBaseFLAttribute.Stamina = float.Parse(attriData["Stamina"].ToString());
            this.userBaseFLAttribute.Luck = float.Parse(attriData["Luck"].ToString());

            // Rebuilds the artifact list from the server entries, setting the level and each
            // activation and doubling flag.
            LitJson.JsonData artifactData = data["heroArtifactData"];
            this.ArtifactList.Clear();
            artifactData.SetJsonType(JsonType.Array);
            for(int i = 0; i < artifactData.Count; i++)
            {
                LitJson.JsonData artiData = artifactData[i];
                ArtifactSaveData artifactSaveData = new ArtifactSaveData();
                artifactSaveData.Id = int.Parse(artiData["ArtifactId"].ToString());
                artifactSaveData.Level = int.Parse(artiData["ArtifactLevel"].ToString());
                artifactSaveData.IsActivateAttri1 = bool.Parse(artiData["IsActivateAttri1"].ToString());
                artifactSaveData.IsActivateAttri2 = bool.Parse(artiData["IsActivateAttri2"].ToString());
                artifactSaveData.IsActivateAttri3 = bool.Parse(artiData["IsActivateAttri3"].ToString());
                artifactSaveData.IsActivateAttri4 = bool.Parse(artiData["IsActivateAttri4"].ToString());
                artifactSaveData.IsDoubleAttri1 = bool.Parse(artiData["IsDoubleAttri1"].ToString());
                artifactSaveData.IsDoubleAttri2 = bool.Parse(artiData["IsDoubleAttri2"].ToString());
                artifactSaveData.IsDoubleAttri3 = bool.Parse(artiData["IsDoubleAttri3"].ToString());
                artifactSaveData.IsDoubleAttri4 = bool.Parse(artiData["IsDoubleAttri4"].ToString());
                this.ArtifactList.Add(new ArtifactInfo(artifactSaveData));
            }

            // Overwrites pass stages by dungeon id, and dungeons not in the server data keep their
            // current value.
            LitJson.JsonData dungeonData = data["heroDungeonData"];
            dungeonData.SetJsonType(JsonType.Array);
            for(int i = 0; i < dungeonData.Count; i++)
            {
                LitJson.JsonData duData = dungeonData[i];
                int dungeonId = int.Parse(duData["DungeonId"].ToString());
                int passStageId = int.Parse(duData["PassStageId"].ToString());
                this.DungeonPassList[dungeonId] = passStageId;
            }
        }
    }
}
