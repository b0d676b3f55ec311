/*
 * Turns a pet's table record into a live pet object that the pet manager, items and save code act
 * on. The constructor copies base stats, parses the quality and source names, then attaches one
 * skill and four empty assist-attribute slots. ResolveData later overlays saved progress, and
 * GetSaveData writes it back. Level, star and slot state feed the derived stats, the fight power
 * and the checks that gate Generate, StarUp and AddExp. Experience is a running total compared
 * against per-level thresholds from PetManager, where -1 is treated as no next step.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.DataInterface;

namespace IxdeZo.Data
{
    public class PetInfo : IPetData
    {
        /// <summary>
        /// Filled by the constructor from the comma-separated source text, with one entry per piece
        /// in order.
        /// </summary>
        public List<PetSourceType> PetComeFrom = new List<PetSourceType>();
        public string PetDescribe;
        string PetSource;
        public string PetName { get; private set; }
        public int PetID { get; private set; }
        public int CurrentStar { get; set; }
        public PetQualityType ThisQuality;
        /// <summary>
        /// Anti-cheat obscured values: base numbers and growth steps that FinalHp and FinalAttack
        /// combine.
        /// </summary>
        public ObscuredFloat InitHp;
        public ObscuredFloat InitHPDelta;
        public ObscuredFloat StarHPDelta;
        public ObscuredFloat InitAttack;
        public ObscuredFloat InitAttackDelta;
        public ObscuredFloat StarAttackDelta;

        /// <summary>
        /// The constructor creates keys 1 to 4 with null values. StarUp fills key CurrentStar - 1.
        /// A null value is an unfilled slot, which the power, skill-list and save code skip.
        /// </summary>
        public Dictionary<int, PetAssistAttriInfo> AssistAttriInfoSlot = new Dictionary<int, PetAssistAttriInfo>();

        public PetInfo(PetData data)
        {
            PetID = data.PetId;
            PetName = data.PetName;
            // The auto-property starts null on a new object, so the list is always created here.
            if (PetSkillList == null)
            {
                PetSkillList = new List<PetSkillInfo>();
            }
            PetSkillList.Clear();

            ColorType = 0;
            // Sets the single skill from the catalogue entry whose id equals the pet id. If no
            // entry matches, Find returns null and the GetCopy call throws.
            PetSkillList.Add(Singleton<PetManager>.Instance.AllPetSkillInfo.Find(t => (int)t.PetSkillId == PetID).GetCopy());
            // Quality arrives as text and must name a PetQualityType member, or Enum.Parse throws.
            // The parsed value also keys PetPowerDic.
            ThisQuality = (PetQualityType)Enum.Parse(typeof(PetQualityType), data.Quality);
            InitHp = data.InitHp;
            InitHPDelta = data.InitHPDelta;
            StarHPDelta = data.StarHPDelta;
            InitAttack = data.InitAttack;
            InitAttackDelta = data.InitAttackDelta;
            StarAttackDelta = data.StarAttackDelta;
            PetDescribe = data.PetDescribe;
            PetSource = data.PetSource;
            // Every comma-separated piece must parse as a PetSourceType. Two names separated by a
            // comma give two entries.
            string[] sources = PetSource.Split(',');
            foreach (var item in sources)
            {
                PetComeFrom.Add((PetSourceType)Enum.Parse(typeof(PetSourceType), item));
            }
            ChangeFragNum = data.ChangeFragNum;

            AssistAttriInfoSlot.Clear();
            for (int i = 1; i <= 4; i++)
            {
                AssistAttriInfoSlot.Add(i, null);
            }
        }
        #region IPetData
        public float Height { get; set; }
        public float ColliderRadius { get; set; }
        public float MoveSpeed
        {
            get { return 1; }
        }

        public string PetModelName
        {
            // For PetID 12 this gives "Pet_12".
            get { return "Pet_" + this.PetID.ToString(); }
        }

        public int MaterialID
        {
            // 0 as set by the constructor, or 1 once GetGolden has run.
            get { return this.ColorType; }
        }
        public float SkillInterval
        {
            get { return 1; }
        }
        public List<ISkillData> MySkillList
        {
            get
            {
                // Built fresh on each read: the first skill, then every filled assist slot in the
                // dictionary's enumeration order.
                List<ISkillData> tempList = new List<ISkillData>();
                tempList.Add(this.PetSkillList[0]);
                foreach (var i in this.CurrentAssistAttri)
                {
                    tempList.Add(i);
                }
                return tempList;
            }
        }
        public float ScaleValue
        {
            get { return 1; }
        }

        #endregion
        /// <summary>
        /// 当前宠物是什么颜色的，金色或者白色
        /// </summary>
        public int ColorType { get; private set; }
        public PetState CurrentPetState { get; set; }
        public int OpenAttriNum { get; set; }

        public ObscuredFloat FinalAttack
        {
            get
            {
                ObscuredFloat finalAttack = this.InitAttack;
                ObscuredFloat attrDelta = 0;
                // Star level raises the per-level gain. Example: InitAttack 100, InitAttackDelta
                // 10, StarAttackDelta 2, star 3 and level 5 give 10 + 2 × 2 = 14 per level, so 100
                // + 5 × 14 = 170.
                attrDelta = this.InitAttackDelta + (this.CurrentStar - 1) * this.StarAttackDelta;
                finalAttack = finalAttack + this.CurrentLevel * attrDelta;
                return finalAttack;
            }
        }
        public ObscuredFloat FinalHp
        {
            get
            {
                ObscuredFloat finalHp = this.InitHp;
                ObscuredFloat attrDelta = 0;
                // Same formula as FinalAttack, using the HP fields.
                attrDelta = this.InitHPDelta + (CurrentStar - 1) * this.StarHPDelta;
                finalHp = finalHp + this.CurrentLevel * attrDelta;
                return finalHp;
            }
        }

        //战斗力 = 宠物基础战斗力+宠物技能增幅战斗力+属性战斗力（目前为声望）
        public ObscuredInt FightPower
        {
            get
            {
                int fightPoint = 0;
                // Example: one filled slot worth 30, a PetPowerDic value of 50 for this quality
                // and a skill at star 2 give 30 + 50 × 3 = 180 before the equipment-based points
                // are added.
                foreach (KeyValuePair<int, PetAssistAttriInfo> kv in AssistAttriInfoSlot)
                {
                    if (kv.Value != null)
                        fightPoint += kv.Value.PetAttriPower;
                }
                foreach (PetSkillInfo item in PetSkillList)
                {
                    fightPoint += Singleton<PetManager>.Instance.PetPowerDic[this.ThisQuality] * (item.CurrentStar + 1);
                }
                var att = GetAttribute();
                fightPoint += Singleton<EquipManager>.Instance.GetPoint(att);//增幅战力
                return fightPoint;
            }
        }

        public List<PetSkillInfo> PetSkillList { get; set; }

        public ObscuredInt NextStarUnlockNum
        {
            get
            {
                // Asks PetManager for the fragment cost of the star above the current one. At star
                // 0 this is the cost of creating the pet.
                return Singleton<PetManager>.Instance.GetStarUpNum(this, this.CurrentStar + 1);
            }
        }
        public ObscuredInt NextLevelUpNum
        {
            get
            {
                // Pet level is capped at the current hero's level. Returning -1 tells callers
                // there is no next level.
                if (this.CurrentLevel >= User.Me.CurHero.CurLevel)
                    return -1;
                // The threshold is an experience total for reaching the next level, and it is
                // compared with the cumulative CurExp.
                var nextLevelNum = Singleton<PetManager>.Instance.GetLevelUpNum(this.CurrentLevel + 1);
                return nextLevelNum;
            }
        }
        public List<PetAssistAttriInfo> CurrentAssistAttri
        {
            get
            {
                List<PetAssistAttriInfo> retList = new List<PetAssistAttriInfo>();
                foreach (KeyValuePair<int, PetAssistAttriInfo> kv in AssistAttriInfoSlot)
                {
                    if (kv.Value != null)
                        retList.Add(kv.Value);
                }
                return retList;
            }
        }

        public bool IsPetStarAvailable
        {
            get
            {
                // The -1 check matters because any fragment count is at least -1, so the first
                // test alone would pass.
                if (Singleton<PetManager>.Instance.GetPetFragNum(this.PetID) >= NextStarUnlockNum && NextStarUnlockNum != -1)
                    return true;
                return false;
            }
        }

        public bool IsPetLevelAvailable
        {
            get
            {
                int num = 0;
                // Adds up the experience the items with ids 30 to 33 could give: each item's count
                // times its UsedValue.
                for (int i = 0; i < 4; i++)
                {
                    num += Singleton<ItemManager>.Instance.GetItemNumById(30 + i) * Singleton<ItemManager>.Instance.GetItemInfoByID(30 + i).UsedValue;
                }
                // Compares that sum with the experience still missing. The CurrentLevel above 0
                // test limits this to pets that have been created.
                if (num >= NextLevelUpNum - this.CurExp && this.CurrentLevel > 0 && NextLevelUpNum != -1)
                    return true;
                return false;
            }
        }

        public bool IsPetSkillAvailable
        {
            get
            {
                // Reads the single skill, so the list must have been built by the constructor.
                return (PetSkillList[0].IsSkillStarUPAble && CurrentStar > 0);
            }
        }
        public int PetSkillPower
        {
            get
            {
                int retInt = 0;
                foreach (PetSkillInfo item in this.PetSkillList)
                {
                    // Same per-skill term as in FightPower. For example, 50 × (2 + 1) = 150.
                    retInt += Singleton<PetManager>.Instance.PetPowerDic[this.ThisQuality] * (int)(item.CurrentStar + 1);
                }
                return retInt;
            }
        }
        /// <summary>
        /// 宠物进阶相关
        /// </summary>
        public int CurrentLevel { get; set; }

        public int CurExp { get; set; }


        //拷贝自身
        public PetInfo GetCopy()
        {
            // MemberwiseClone is shallow. Value fields such as CurrentStar are copied, but the
            // skill list, source list and slot dictionary are the same objects as in the original.
            return (PetInfo)this.MemberwiseClone();
        }
        /// <summary>
        /// 宠物属性相关
        /// </summary>
        /// <returns></returns>
        public SLAttribute GetAttribute()
        {
            return new SLAttribute(this);
        }

        public void GetGolden()
        {
            this.ColorType = 1;
        }

        /// <summary>
        /// 碎片兑换
        /// </summary>
        public ObscuredInt ChangeFragNum;

        /// <summary>
        /// 宠物合成
        /// </summary>
        public void Generate()
        {
            // Fragments are taken while CurrentStar is still 0, so the cost charged is the one for
            // star 1.
            Singleton<PetManager>.Instance.UsePetFragNum(PetID, NextStarUnlockNum);
            CurrentStar = 1;
            CurrentLevel = 1;
        }

        /// <summary>
        /// 宠物星级提升
        /// </summary>
        public void StarUp()
        {
            // A star below 1 means the pet has not been created yet, so PetManager handles
            // creation instead.
            if (CurrentStar < 1)//合成一只新宠
                Singleton<PetManager>.Instance.GeneratePet(this);
            else//宠物升星
            {
                // Snapshot for the change event. Because the clone is shallow, it keeps the old
                // star but shares the slot dictionary that the next steps change.
                PetInfo LogType = GetCopy();
                // Charged before the increment, because NextStarUnlockNum reads CurrentStar and
                // must price the star being gained.
                Singleton<PetManager>.Instance.UsePetFragNum(PetID, NextStarUnlockNum);
                CurrentStar++;
                // Each new star fills one slot: reaching star 2 fills slot 1, and reaching star 5
                // fills slot 4.
                AssistAttriInfoSlot[CurrentStar - 1] = Singleton<PetManager>.Instance.GetRandomAttribute(this);
                // Both saves run after the star and slot change, so they see the updated state.
                Singleton<PetManager>.Instance.SavePetData();
                Singleton<PetManager>.Instance.SavePetSlotData();
				Singleton<UserDataEventManager>.Instance.OnValueChange(LogType, this, "PetStarUp");
            }
        }
        public void AddExp(int num)
        {
            CurExp += num;
            // The event fires once per call, however many levels were gained.
            if (IsLevelUp())
            {
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "PetUpOneLevel");
            }
        }
        /// <summary>
        /// Raises CurrentLevel while CurExp covers the next threshold, and returns whether any
        /// level was gained.
        /// </summary>
        bool IsLevelUp()
        {
            var tempNum = NextLevelUpNum;
            bool retValue = false;
            do
            {
                if (tempNum == -1)
                    break;
                // Example: at level 3, with a threshold of 100 for level 4, 250 for level 5 and
                // the hero above level 5, CurExp 260 climbs to level 5. It stops there if the
                // level 6 threshold is above 260.
                if (CurExp >= tempNum)
                {
                    //升级有超出最大等级情况
                    int oldLevel = this.CurrentLevel;

                    CurrentLevel++;
                    tempNum = NextLevelUpNum;
                    // On reaching the cap, CurExp is clamped to the threshold of the level just
                    // reached, so surplus experience is dropped. The loop test then passes against
                    // -1, and the break at the top ends the loop.
                    if (tempNum==-1)
                    {
                        CurExp = Singleton<PetManager>.Instance.GetLevelUpNum(oldLevel+1);
                    }
                    retValue = true;
                }
            }
            while (CurExp >= tempNum);
            return retValue;
        }

        /// <summary>
        /// 存储数据
        /// </summary>
        /// <returns></returns>
        public PetSaveData GetSaveData()
        {
            // Only progress, the first skill and the filled assist slots are stored. Quality and
            // base stats come from the table record through the constructor.
            return new PetSaveData
            {
                PetId = this.PetID,
                CurrentLevel = this.CurrentLevel,
                CurrentStar = this.CurrentStar,
                CurExp = this.CurExp,
                ColorType = this.ColorType,
                PetState = this.CurrentPetState.ToString(),
                PetSkillSaveData = PetSkillList[0].GetPetSkillSaveData(),
                PetAssistSaveArray = GetAssistAttriSaveKey(),
            };
        }
        //解析数据
        public void ResolveData(PetSaveData data)
        {
            // Needs a pet built by the constructor, since it writes into PetSkillList[0] and into
            // the slot dictionary set up there.
            this.CurrentLevel = data.CurrentLevel;
            this.CurrentStar = data.CurrentStar;
            this.CurExp = data.CurExp;
            this.ColorType = data.ColorType;
            // PetState was saved with ToString, so the name parses back. An unknown name throws.
            this.CurrentPetState = (PetState)Enum.Parse(typeof(PetState), data.PetState);
            PetSkillList[0].LoadSaveData(data.PetSkillSaveData);
            ResolveAssistSaveKey(data.PetAssistSaveArray);
        }
        //修复宠物等级升级的BUG
        public void FixPetLevel()
        {
            // A threshold of -1 for the current level leaves nothing to compare, so the method
            // stops.
            if (Singleton<PetManager>.Instance.GetLevelUpNum(this.CurrentLevel)==-1)
            {
                return;
            }             
            // Experience below the total needed for the current level is raised to that total.
            // Otherwise pending level-ups are applied, without the event that AddExp raises.
            if (this.CurExp < Singleton<PetManager>.Instance.GetLevelUpNum(this.CurrentLevel))
            {
                CurExp = Singleton<PetManager>.Instance.GetLevelUpNum(this.CurrentLevel);
            }
            else
            {
                IsLevelUp();
            }
        }
        string GetAssistAttriSaveKey()
        {
            List<PetAssistAttriSaveData> retList = new List<PetAssistAttriSaveData>();
            foreach (var item in this.AssistAttriInfoSlot)
            {
                // Empty slots are left out, so the stored list holds only filled slots.
                if (item.Value != null)
                    retList.Add(item.Value.GetSaveData());
            }
            return JsonHelper.Serialize(retList);
        }
        public void ResolveAssistSaveKey(string key)
        {
            // Null or empty text leaves the constructor's empty slots unchanged.
            if (string.IsNullOrEmpty(key))
                return;
            var list = JsonHelper.JsonToClasses<PetAssistAttriSaveData>(key);
            for (int i = 0; i < list.Count; i++)
            {
                var thisValue = new PetAssistAttriInfo(list[i]);
                // The saved attribute does not carry the quality, so it is taken from the pet.
                thisValue.thisParent = ThisQuality;
                // Entries go back into slots 1, 2, 3 in list order, so filled slots 1 and 3 would
                // come back as slots 1 and 2.
                this.AssistAttriInfoSlot[i + 1] = thisValue;
            }
        }
    }

    public class PetAttributeResult
    {
        public int SlotID;
        public bool IsLevelUp;
        public int RefineNum;
    }
}
