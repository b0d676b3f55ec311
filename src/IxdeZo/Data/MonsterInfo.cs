/*
 * Builds a monster's combat and reward data from a MonsterData row and its MonsterAttriData row,
 * and serves it through IRoleData. MonsterManager keeps one instance per monster as a template.
 * Callers take a GetCopy and set its level, which also levels its MonsterSkillInfo entries. They
 * may then rescale attributes, model or size before use. MaxHP, Attack and the other combat values
 * are derived on each read from the primary attributes through SLAttribute, plus flat pet bonuses.
 * OnKilled rolls at most one equip drop, pays experience and gold to the current hero and reports
 * normal kills.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IxdeZo.DataInterface;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// Monster stats built from one MonsterData row and its matching MonsterAttriData row. Copies
    /// come from GetCopy, which gives each copy its own skill list; the talent list is shared with
    /// the template.
    /// </summary>
    public class MonsterInfo : IRoleData
    {
        /// <summary>
        /// MonsterSkillManager must be loaded first, because skill ids other than 0 are looked up
        /// in its dictionary. HeroType must name a HeroType member exactly, or Enum.Parse throws.
        /// </summary>
        public MonsterInfo(MonsterData MData, MonsterAttriData MAttriData)
        {
            ID = MData.ID;
            Name = MData.Name;
            ShowName = MData.ShowName;
            Title = MData.Title;
            IsBoss = MData.IsBoss;
            MoveSpeed = MData.MoveSpeed;
            AttackInterval = MData.AttackInterval;
            RoleID = MData.RoleID;
            ModelName = MData.ModelName;
            ShowModelName = MData.ShowModelName;
            MaterialID = MData.MatId;
            ShootRange = MData.ShootRange;
            Exp_base = MData.Exp_base;
            Exp_grow = MData.Exp_grow;
            Gold_base = MData.Gold_base;
            Gold_grow = MData.Gold_grow;

            MSkill1_ID = MData.MSkill1_ID;
            MSkill2_ID = MData.MSkill2_ID;
            ExSkill_ID = MData.ExSkill_ID;
            HeroType = (HeroType)Enum.Parse(typeof(HeroType), MAttriData.HeroType);

            // Only the six primary attributes come from the attribute row; everything SLAttribute
            // reports is derived from them later.
            flAttribute = FLAttribute.Empty();
            flAttribute.SetAttriValue(FLAttri.Strength, MAttriData.Strength);
            flAttribute.SetAttriValue(FLAttri.Agility, MAttriData.Agility);
            flAttribute.SetAttriValue(FLAttri.Spirit, MAttriData.Spirit);
            flAttribute.SetAttriValue(FLAttri.Intelligence, MAttriData.Intelligence);
            flAttribute.SetAttriValue(FLAttri.Stamina, MAttriData.Stamina);
            flAttribute.SetAttriValue(FLAttri.Luck, MAttriData.Luck);

            // One entry per equip color, each a probability where 1 means a sure drop;
            // TryGetDropEquip turns it into a roll out of 10000.
            EquipDropChance.Add(EquipColor.White, MData.Drop_white);
            EquipDropChance.Add(EquipColor.Green, MData.Drop_green);
            EquipDropChance.Add(EquipColor.Blue, MData.Drop_blue);
            EquipDropChance.Add(EquipColor.Purple, MData.Drop_purple);
            EquipDropChance.Add(EquipColor.Gold, MData.Drop_gold);

            // This order fixes the order of MySkillList: first skill, second skill, extra skill,
            // then any pet skills appended below.
            AddMSkill(MSkill1_ID);
            AddMSkill(MSkill2_ID);
            AddMSkill(ExSkill_ID);

            // Six fixed slots, left null when unused, so talent i lands in slot i and MyGeniusList
            // can drop the empty ones.
            myGeniusList.Clear();
            for (int i = 1; i <= 6; i++)
            {
                myGeniusList.Add(null);
            }

            if (!string.IsNullOrEmpty(MAttriData.GeniusId))
            {
                // Ids and levels are paired by position: GeniusId "3,7" with GeniusLevel "2,5"
                // puts talent 3 at level 2 in slot 0 and talent 7 at level 5 in slot 1. At most
                // six ids fit, and GeniusLevel needs at least as many entries as GeniusId.
                string[] GID = MAttriData.GeniusId.Split(',');
                string[] GLevel = MAttriData.GeniusLevel.Split(',');

                List<int> idList = new List<int>();
                List<int> levelList = new List<int>();

                foreach (string id in GID)
                {
                    idList.Add(int.Parse(id));
                }

                foreach (string lv in GLevel)
                {
                    levelList.Add(int.Parse(lv));
                }

                for (int i = 0; i < idList.Count; i++)
                {
                    // Each talent is a copy of the GeniusManager entry, so setting its level
                    // leaves that list untouched; the id must exist there.
                    GeniusInfo genius = GeniusManager.Instance.AllGeniusList.Find(t => t.Id == idList[i]).GetCopy();
                    genius.SetCurrentLevel(levelList[i]);
                    myGeniusList[i] = genius;
                }
            }

#region Pet  
            // Flat bonuses added on top of the attribute-derived values in MaxHP and Attack.
            petHp = MAttriData.PetLife;
            petAttack = MAttriData.PetAttack;
            if (!string.IsNullOrEmpty(MAttriData.PetAttri1))
            {
                // Pet skills are appended after the monster's own. Entries that are not
                // MonsterSkillInfo are ignored by SetLevel and shared by reference between copies.
                TempPetClass petClass = new TempPetClass(MAttriData.PetAttri1, MAttriData.AttriLevel1);
                for (int i = 0; i < petClass.MySkillList.Count; i++)
                {
                    MySkillList.Add(petClass.MySkillList[i]);
                }
            }
#endregion
        }

        float petHp;
        float petAttack;

        #region Interface

        /// <summary>
        /// Returns ModelName, so SetModelName and SetRandomModelName change what this reports.
        /// </summary>
        public string RoleName
        {
            get
            {
                return ModelName;
            }
        }

        public RoleTypeEnum RoleType
        {
            get
            {
                return RoleTypeEnum.Monster;
            }
        }

        public int RoleLevel
        {
            get
            {
                return MonsterLevel;
            }
        }
        List<ISkillData> mSkillList = new List<ISkillData>();
        public List<ISkillData> MySkillList
        {
            get
            {
                return mSkillList;
            }
        }

        /// <summary>
        /// The raw six-slot list with its null slots; MyGeniusList is the filtered view.
        /// </summary>
        public List<GeniusInfo> MonsterGeniusList
        {
            get
            {
                return myGeniusList;
            }
        }
        List<GeniusInfo> myGeniusList = new List<GeniusInfo>();

        /// <summary>
        /// Builds a new list on each read with only the filled slots, so changing the returned list
        /// does not change the monster.
        /// </summary>
        public List<IGeniusData> MyGeniusList
        {
            get
            {
                var s = new List<IGeniusData>();
                foreach (var g in myGeniusList)
                {
                    if (g != null)
                    {
                        s.Add(g);
                    }
                }
                return s;
            }
        }

        public List<JewelSkillInfo> MyJewelSkillList
        {
            get
            {
                return myJewelSkillList;
            }
        }
        List<JewelSkillInfo> myJewelSkillList = new List<JewelSkillInfo>();

        public List<IPetData> MyPetList
        {
            get
            {
                return myPetList;
            }
        }
        List<IPetData> myPetList = new List<IPetData>();

        public int MaterialID { get; private set; }

        /// <summary>
        /// Fixed for every monster, whatever its model or ScaleValue.
        /// </summary>
        public float Height
        {
            get
            {
                return 1f;
            }
        }

        public float ColliderRadius
        {
            get
            {
                return 0.3f;
            }
        }

        /// <summary>
        /// Any positive ShootRange makes the monster a shooter, and zero or less means melee.
        /// SetRandomModelName chooses its model pool from this.
        /// </summary>
        public RoleFightMode FightMode
        {
            get
            {
                RoleFightMode mode = RoleFightMode.Melee;
                if (ShootRange > 0)
                {
                    mode = RoleFightMode.Shoot;
                }
                return mode;
            }
        }

        /// <summary>
        /// Recomputed on each read from SLAttribute, so a later SetAttribute or HeroType change
        /// shows up at once.
        /// </summary>
        public float MaxHP
        {
            get
            {
                return SLAttribute.HP + petHp;
            }
        }

        /// <summary>
        /// Chooses physical attack for warriors and archers and magic attack otherwise, following
        /// DamageType, then adds the pet bonus.
        /// </summary>
        public float Attack
        {
            get
            {
                float attack = 0;
                if (DamageType == DamageType.PhysicalDamage)
                {
                    attack = SLAttribute.PhyAttack;
                }
                else
                {
                    attack = SLAttribute.MagAttack;
                }
                return attack + petAttack;
            }
        }

        public float Armour
        {
            get
            {
                return SLAttribute.Armour;
            }
        }

        public float MagicRes
        {
            get
            {
                return SLAttribute.MagicRes;
            }
        }

        public float Dodge
        {
            get
            {
                return SLAttribute.Dodge;
            }
        }

        public float Hit
        {
            get
            {
                return SLAttribute.Hit;
            }
        }


        public float Tenacity
        {
            get
            {
                return SLAttribute.Tenacity;
            }
        }

        public float Crit
        {
            get
            {
                return SLAttribute.Critical;
            }
        }

        public float Arp
        {
            get
            {
                return SLAttribute.Arp;
            }
        }

        public float Mgp
        {
            get
            {
                return SLAttribute.Mgp;
            }
        }

        /// <summary>
        /// Stays 1 until SetRandomScale or a SetBossScale overload changes it.
        /// </summary>
        float scaleValue = 1f;
        public float ScaleValue
        {
            get
            {
                return scaleValue;
            }
        }
        #endregion

        public int ID { get; private set; }

        public string Name { get; private set; }

        public string ShowName { get; private set; }

        public string Title { get; private set; }

        public bool IsBoss { get; private set; }

        public float MoveSpeed { get; private set; }

        public float AttackInterval { get; private set; }

        public int RoleID { get; private set; }

        public string ModelName { get; private set; }

        public string ShowModelName { get; private set; }

        public int MSkill1_ID { get; private set; }

        public int MSkill2_ID { get; private set; }

        public int ExSkill_ID { get; private set; }

        /// <summary>
        /// Derived from HeroType each time, so the heroType passed to SetAttribute also switches
        /// the damage type.
        /// </summary>
        public DamageType DamageType
        {
            get
            {
                if (HeroType == HeroType.Archer || HeroType == HeroType.Warrior)
                {
                    return DamageType.PhysicalDamage;
                }
                else
                {
                    return DamageType.MagicDamage;
                }
            }
        }

        public float ShootRange { get; private set; }

        public int Exp_base { get; private set; }

        public int Exp_grow { get; private set; }

        public int Gold_base { get; private set; }

        public int Gold_grow { get; private set; }

        /// <summary>
        /// Keys are the five colors added in the constructor; OnKilled walks them and
        /// TryGetDropEquip indexes by them.
        /// </summary>
        public Dictionary<EquipColor, float> EquipDropChance = new Dictionary<EquipColor, float>();

        FLAttribute flAttribute;
        public FLAttribute FLAttribute
        {
            get
            {
                return flAttribute;
            }
        }

        /// <summary>
        /// Computed on each read by FLAttribute.GetSLAttri with the current HeroType; nothing is
        /// cached.
        /// </summary>
        public SLAttribute SLAttribute
        {
            get
            {
                return FLAttribute.GetSLAttri(HeroType);
            }
        }

        public HeroType HeroType { get; private set; }

        /// <summary>
        /// Zero until SetLevel runs; the manager's copy methods set it right after copying.
        /// </summary>
        public int MonsterLevel { get; private set; }

        /// <summary>
        /// Grows linearly from level 1: Exp_base 10, Exp_grow 3 and level 5 give 10 + 4 × 3 = 22.
        /// At level 0 the result is one growth step below the base.
        /// </summary>
        public int FinalExp
        {
            get
            {
                return Exp_base + (MonsterLevel - 1) * Exp_grow;
            }
        }

        /// <summary>
        /// Same linear rule as FinalExp: Gold_base 50, Gold_grow 5 and level 3 give 50 + 2 × 5 =
        /// 60.
        /// </summary>
        public int FinalGold
        {
            get
            {
                return Gold_base + (MonsterLevel - 1) * Gold_grow;
            }
        }


        /// <summary>
        /// Multipliers applied in OnKilled and set through SetRatio; both start at 1.
        /// </summary>
        public int ExpRatio = 1;

        public int GoldRatio = 1;

        /// <summary>
        /// flAttribute is a struct and is copied with the rest; each copy also gets its own skill
        /// list, so SetAttribute or SetLevel on a copy leaves the template alone. The talent list
        /// and EquipDropChance are still shared.
        /// </summary>
        public MonsterInfo GetCopy()
        {
            MonsterInfo copy = this.MemberwiseClone() as MonsterInfo;
            // Cloning each MonsterSkillInfo lets SetLevel on the copy leave the template's skills
            // at their own level. Other skill types are added as the same objects.
            copy.mSkillList = new List<ISkillData>();
            foreach (var skill in mSkillList)
            {
                if (skill is MonsterSkillInfo)
                {
                    copy.mSkillList.Add((skill as MonsterSkillInfo).GetCopy());
                }
                else
                {
                    copy.mSkillList.Add(skill);
                }
            }
            return copy;
        }

        /// <summary>
        /// Every primary attribute except Stamina takes the attack scale of the monster's damage
        /// type: phyAttackScale for warriors and archers, magAttackScale for the others, as in
        /// FLAttribute.GetSLAttri. Stamina takes hpScale.
        /// </summary>
        public void SetAttribute(FLAttribute attri, float hpScale, float phyAttackScale, float magAttackScale, HeroType heroType)
        {
            // Values come from the attri argument, not from the current attributes. With heroType
            // Warrior, phyAttackScale 2 and hpScale 3, a Strength of 10 becomes 20 and a Stamina
            // of 5 becomes 15.
            float attackScale = (heroType == HeroType.Warrior || heroType == HeroType.Archer) ? phyAttackScale : magAttackScale;
            flAttribute.SetAttriValue(FLAttri.Strength, attri.Strength * attackScale);
            flAttribute.SetAttriValue(FLAttri.Agility, attri.Agility * attackScale);
            flAttribute.SetAttriValue(FLAttri.Spirit, attri.Spirit * attackScale);
            flAttribute.SetAttriValue(FLAttri.Intelligence, attri.Intelligence * attackScale);
            flAttribute.SetAttriValue(FLAttri.Luck, attri.Luck * attackScale);
            flAttribute.SetAttriValue(FLAttri.Stamina, attri.Stamina * hpScale);
            // HeroType is set last. SLAttribute and DamageType read it, so this also changes how
            // the new values become combat stats.
            HeroType = heroType;
        }

        /// <summary>
        /// Each monster gets its own copy of the skill template so levels can differ. Id 0 means an
        /// empty slot; any other id missing from MSkillDic makes the lookup throw
        /// KeyNotFoundException.
        /// </summary>
        public void AddMSkill(int id)
        {
            if (id == 0)
            {
                return;
            }
            mSkillList.Add(MonsterSkillManager.Instance.MSkillDic[id].GetCopy());
        }

        /// <summary>
        /// Sets the level used by FinalExp and FinalGold. The same level goes to each
        /// MonsterSkillInfo, whose SkillValue and SkillFixDamage scale from it.
        /// </summary>
        public void SetLevel(int level)
        {
            MonsterLevel = level;
            foreach (var skill in mSkillList)
            {
                if (skill is MonsterSkillInfo)
                {
                    (skill as MonsterSkillInfo).SetLevel(level);
                }
            }
        }

        public void SetRatio(int gRatio, int expRatio)
        {
            GoldRatio = gRatio;
            ExpRatio = expRatio;
        }

        public void SetModelName(string name)
        {
            ModelName = name;
        }

        /// <summary>
        /// Rolls an integer from 1 to 10000, since the int overload of Random.Range excludes its
        /// upper bound. The item drops when the roll is at or below (chance + pet bonus) × 10000,
        /// truncated. Chance 0.25 with no bonus gives a threshold of 2500, a 25% drop; a total of 1
        /// or more always drops. On a miss the result is null.
        /// </summary>
        public EquipInfo TryGetDropEquip(EquipColor color)
        {
            float magicFindValue = 0f;

            magicFindValue += (float)PetManager.Instance.AddEquipDrop;
            EquipInfo newEquip = null;
            float chance = EquipDropChance[color];
            int random = UnityEngine.Random.Range(1, 10001);
            if (random <= (int)((chance + magicFindValue) * 10000))
            {
                // The stage's drop list must be non-empty when a roll succeeds. The chosen
                // template is copied, then given attributes of the rolled color.
                int index = UnityEngine.Random.Range(0, StageManager.Instance.CurDropList.Count);
                newEquip = StageManager.Instance.CurDropList[index].GetCopy();
                newEquip.CreateColorAttribute(color);
            }
            return newEquip;
        }

        /// <summary>
        /// Colors are tried in the dictionary's enumeration order, stopping at the first drop, so a
        /// kill yields at most one equip. The equip goes into the current hero's bag and is also
        /// returned; the result is null if nothing dropped.
        /// </summary>
        public EquipInfo OnKilled()
        {

            bool isHaveDrop = false;
            EquipInfo info = null;
            foreach (var colorEnum in this.EquipDropChance.Keys)
            {
                info = TryGetDropEquip(colorEnum);
                if (info != null)
                {
                    User.Me.CurHero.AddNewEquipToBag(info);
                    isHaveDrop = true;
                    break;
                }
            }

            // Experience is FinalExp × ExpRatio × (1 + extra-exp bonus), cast to int: 22 × 2 × 1.5
            // gives 66. Gold uses the same shape with FinalGold, GoldRatio and the extra-gold
            // bonus.
            User.Me.CurHero.AddExp((int)(FinalExp * ExpRatio * (1 + BonusManager.BonusDic[BonusEnum.ExtraExp])));
            User.Me.CurHero.Gold += FinalGold * GoldRatio * (1 + BonusManager.BonusDic[BonusEnum.ExtraGold]);

            // Only non-boss kills raise the NormalMonsterKill stage event.
            if (!IsBoss)
            {
                StageDataEventManager.Instance.OnValueChange(null, null, "NormalMonsterKill");
            }

            return info;
        }

        /// <summary>
        /// A roll of 50–99 picks index1 and 0–49 picks index2. A random model is then taken from
        /// that index's melee or shoot group according to FightMode. Both indexes must be valid,
        /// and the groups stay empty until MonsterManager.GetGroupIndex has run.
        /// </summary>
        public void SetRandomModelName(int index1, int index2)
        {
            int randomIndex = UnityEngine.Random.Range(0, 100) >= 50 ? index1 : index2;
            var melee = MonsterManager.Instance.MeleeGroup[randomIndex];
            var shoot = MonsterManager.Instance.ShootGroup[randomIndex];
            if (FightMode == RoleFightMode.Melee)
            {
                int rI = UnityEngine.Random.Range(0, melee.Length);
                ModelName = melee[rI];
            }
            else
            {
                int rI = UnityEngine.Random.Range(0, shoot.Length);
                ModelName = shoot[rI];
            }

        }

        public void SetRandomScale()
        {
            // The float overload of Random.Range includes both ends, so the scale lies anywhere
            // from 0.85 to 1.15.
            scaleValue = UnityEngine.Random.Range(0.85f, 1.15f);
        }

        public void SetBossScale()
        {
            // Each listed model name gets 1.8, and any other name keeps the current scale. This
            // reads ModelName, so call it after the model is chosen.
            switch (ModelName)
            {
                case "Monster_1_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_1_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_1_3":
                    scaleValue = 1.8f;
                    break;
                case "Monster_2_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_2_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_2_3":
                    scaleValue = 1.8f;
                    break;
                case "Monster_3_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_3_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_4_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_4_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_5_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_5_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_6_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_6_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_7_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_7_2":
                    scaleValue = 1.8f;
                    break;
                default:
                    break;
            }
        }

        public void SetBossScale(float scale)
        {
            scaleValue = scale;
        }
    }


    /// <summary>
    /// One monster table row, copied field by field into MonsterInfo. The Drop_ fields are
    /// per-color drop probabilities, and a skill id of 0 means no skill.
    /// </summary>
    [Serializable]
    public class MonsterData
    {
        public int ID;
        public string ShowName;
        public string Title;
        public string Name;
        public bool IsBoss;
        public float MoveSpeed;
        public float AttackInterval;
        public int RoleID;
        public string ModelName;
        public int MatId;
        public string ShowModelName;
        public int MSkill1_ID;
        public int MSkill2_ID;
        public int ExSkill_ID;
        public float ShootRange;
        public float Drop_white;
        public float Drop_green;
        public float Drop_blue;
        public float Drop_purple;
        public float Drop_gold;
        public int Exp_base;
        public int Exp_grow;
        public int Gold_base;
        public int Gold_grow;
    }

    /// <summary>
    /// Attribute row matched to MonsterData by ID in MonsterManager. GeniusId and GeniusLevel are
    /// comma-separated lists paired by position.
    /// </summary>
    [Serializable]
    public class MonsterAttriData
    {
        public int ID;

        public string GeniusId;
        public string GeniusLevel;

        public float PetLife;
        public float PetAttack;
        public int PetLevel1;
        public string PetAttri1;
        public string AttriLevel1;

        public float Strength;
        public float Agility;
        public float Intelligence;
        public float Spirit;
        public float Stamina;
        public float Luck;
        public string HeroType;
    }


}
