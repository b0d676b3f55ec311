/*
 * Keeps the player's pet state: a table of every pet built from static data, fragment counts per
 * pet, the assist slots, and the bonuses and fight power of slotted pets. InitLocalData or
 * InitNewHeroData builds the static tables. The Load methods then apply saved or server data onto
 * those same PetInfo objects, so the tables must exist first. Actions such as generating,
 * slotting, washing, refining and skill or level ups check item counts, change the pet, raise a
 * keyed value-change event, log a behavior entry and save. Certain keys come back through
 * UIResponceOnValueChange to refresh total power and the hero's pets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FensaVel;
using IxdeZo.Role;
using FensaVel.Guider;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class PetManager : Singleton<PetManager>, IValueChangeEventListener
    {

        /// <summary>
        /// Every pet from static data, keyed by PetId. InitLocalData and InitNewHeroData read it by
        /// keys 1 through Count, so those keys must all exist.
        /// </summary>
        public Dictionary<int, PetInfo> AllPetList = new Dictionary<int, PetInfo>();

        /// <summary>
        /// Fight-power value per attribute quality, filled from LocalData.PetPowerAttriList in
        /// InitLocalData.
        /// </summary>
        public Dictionary<AttriQualityType, int> PetAttriFightDic = new Dictionary<AttriQualityType, int>();

        /// <summary>
        /// Skill power per pet quality, filled from PetSkillPowerDataList.
        /// </summary>
        public Dictionary<PetQualityType, int> PetPowerDic = new Dictionary<PetQualityType, int>();

        /// <summary>
        /// Highest refine level per pet quality, from the same table; GetRefineNum and
        /// GetRefineLevelNum use it as their upper bound.
        /// </summary>
        public Dictionary<PetQualityType, int> PetReFineMaxLevel = new Dictionary<PetQualityType, int>();

        /// <summary>
        /// Templates for every assist attribute with its draw weight; GetRandomAttribute draws from
        /// here.
        /// </summary>
        public List<PetAssistAttriInfo> AllAssistAttriInfo = new List<PetAssistAttriInfo>();

        public List<PetSkillInfo> AllPetSkillInfo = new List<PetSkillInfo>();

        /// <summary>
        /// Pets the player owns: filled on load with pets whose CurrentStar is at least 1, and
        /// grown by GeneratePet.
        /// </summary>
        public List<PetInfo> CurrentPetList = new List<PetInfo>();

        /// <summary>
        /// Assist slots keyed by slot number from 1, where a null value is an unlocked but empty
        /// slot. UpPet and the slot save methods walk keys 1..Count, so the keys stay contiguous
        /// from 1.
        /// </summary>
        public Dictionary<ObscuredInt, PetInfo> CurrentPetSlot = new Dictionary<ObscuredInt, PetInfo>();

        /// <summary>
        /// Fragment count per pet, keyed by the PetInfo objects of AllPetList, so it is rebuilt
        /// whenever AllPetList is.
        /// </summary>
        public Dictionary<PetInfo, ObscuredInt> PetFragDic = new Dictionary<PetInfo, ObscuredInt>();

        public PetManager()
        {
            // Starts with slot 1 alone, so UpPet has a slot to fill before RefreshPetSlot unlocks
            // more.
            InitClassData();
        }

        /// <summary>
        /// Builds a new flat list on each read from the CurrentAssistAttri lists of every slotted
        /// pet, skipping empty slots. The three bonus properties and GetAllPetsFightPower all build
        /// on it.
        /// </summary>
        public List<PetAssistAttriInfo> AllPetAssistAttri
        {
            get
            {
                var tempAttriList = new List<PetAssistAttriInfo>();
                foreach (var pet in this.CurrentPetSlot)
                {
                    if (pet.Value != null)
                    {
                        pet.Value.CurrentAssistAttri.ForEach(t =>
                        {
                            tempAttriList.Add(t);
                        });
                    }
                }
                return tempAttriList;
            }
        }

        /// <summary>
        /// Sums TotalValue of AddGold attributes among slotted pets: two such attributes of 0.05
        /// and 0.1 give 0.15, and none gives 0. AddEquipDrop and RefreshExpNum do the same for
        /// AddEquipRate and AddExp.
        /// </summary>
        public ObscuredFloat AddMoneyNum
        {
            get
            {
                var tempAttriList = AllPetAssistAttri.FindAll(t => t.AssistantType == PetAttriType.AddGold);
                float result = 0;
                tempAttriList.ForEach(t =>
                {
                    result += (float)t.TotalValue;
                });
                return result;
            }
        }

        public ObscuredFloat AddEquipDrop
        {
            get
            {
                var tempAttriList = AllPetAssistAttri.FindAll(t => t.AssistantType == PetAttriType.AddEquipRate);
                float result = 0;
                tempAttriList.ForEach(t =>
                {
                    result += (float)t.TotalValue;
                });
                return result;
            }
        }

        public ObscuredFloat RefreshExpNum
        {
            get
            {
                var tempAttriList = AllPetAssistAttri.FindAll(t => t.AssistantType == PetAttriType.AddExp);
                float result = 0;
                tempAttriList.ForEach(t =>
                {
                    result += (float)t.TotalValue;
                });
                return result;
            }
        }


        /// <summary>
        /// Rebuilds every static table from LocalData. Dictionary.Add throws on a repeated key, so
        /// the dictionaries are cleared first and each table must hold one row per PetId or
        /// quality.
        /// </summary>
        public override void InitLocalData()
        {
            AllPetList.Clear();
            AllAssistAttriInfo.Clear();
            AllPetSkillInfo.Clear();

            PetAttriFightDic.Clear();
            PetPowerDic.Clear();
            PetReFineMaxLevel.Clear();
            LocalData.Instance.PetAttriDataList.ForEach(t =>
            {
                AllAssistAttriInfo.Add(new PetAssistAttriInfo(t));
            });
            LocalData.Instance.PetSkillDataList.ForEach(t =>
            {
                AllPetSkillInfo.Add(new PetSkillInfo(t));
            });

            LocalData.Instance.AllPetData.ForEach(t =>
            {
                AllPetList.Add(t.PetId, new PetInfo(t));
            });

            // Every pet starts with zero fragments; LoadPetFragData or LoadPetFragDataFromServer
            // apply saved counts later.
            PetFragDic.Clear();
            for (int i = 1; i <= this.AllPetList.Count; i++)
            {
                if (this.PetFragDic.ContainsKey(this.AllPetList[i]))
                {
                    this.PetFragDic[this.AllPetList[i]] = 0;
                }
                else
                {
                    this.PetFragDic.Add(this.AllPetList[i], 0);
                }
            }

            // Enum.Parse turns the quality text into the enum and throws if the text names no
            // member.
            LocalData.Instance.PetSkillPowerDataList.ForEach(t =>
            {
                PetPowerDic.Add((PetQualityType)Enum.Parse(typeof(PetQualityType), t.Quality), t.Value);
            });
            LocalData.Instance.PetSkillPowerDataList.ForEach(t =>
            {
                PetReFineMaxLevel.Add((PetQualityType)Enum.Parse(typeof(PetQualityType), t.Quality), t.RefineMaxLevel);
            });
            LocalData.Instance.PetPowerAttriList.ForEach(t =>
            {
                PetAttriFightDic.Add((AttriQualityType)Enum.Parse(typeof(AttriQualityType), t.AttriQualityType), t.Value);
            });
            // Owned pets are emptied here and refilled by LoadPetSaveData or
            // LoadPetDataFromServer.
            CurrentPetList.Clear();
        }

        /// <summary>
        /// Adds PetAttriPower of every assist attribute on slotted pets to PetSkillPower of each
        /// slotted pet; with nothing slotted the result is 0.
        /// </summary>
        public int GetAllPetsFightPower()
        {
            int fightPower = 0;
            foreach (var assistAttri in this.AllPetAssistAttri)
            {
                if (assistAttri != null)
                {
                    fightPower += assistAttri.PetAttriPower;
                }
            }

            foreach (var pet in this.CurrentPetSlot)
            {
                if (pet.Value != null)
                {
                    fightPower += pet.Value.PetSkillPower;
                }
            }
            return fightPower;
        }

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// Only the listed keys trigger a refresh. Other keys raised in this class, such as
        /// AddPetFrag, GeneratePet or PetLevelUp, pass through without one.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (key == "BackPet" || key == "UpPet" || key == "WashPetAttribute" || key == "RefinePetAttribute" || key == "PetSkillUp" || key == "PetUpOneLevel" || key == "PetStarUp" || key == "GoldPet")
                RefreshPetInfo();
        }

        /// <summary>
        /// Hooks this manager to UserDataEventManager so the keys above reach
        /// UIResponceOnValueChange.
        /// </summary>
        public override void InitEventListener()
        {
            Register(Singleton<UserDataEventManager>.Instance);
        }
        /// <summary>
        /// Resets the slots to slot 1 alone, empty.
        /// </summary>
        public override void InitClassData()
        {
            CurrentPetSlot.Clear();
            for (int i = 1; i <= 1; i++)
            {
                CurrentPetSlot.Add(i, null);
            }
        }

        /// <summary>
        /// Sets up a new hero. It rebuilds the pet table, the skill templates and zeroed fragment
        /// counts, empties the owned pets and resets to one empty slot. The assist attribute
        /// templates and quality tables are left as they are.
        /// </summary>
        public override void InitNewHeroData()
        {
            AllPetList.Clear();
            CurrentPetList.Clear();
            PetFragDic.Clear();
            AllPetSkillInfo.Clear();
            LocalData.Instance.PetSkillDataList.ForEach(t =>
            {
                AllPetSkillInfo.Add(new PetSkillInfo(t));
            });
            LocalData.Instance.AllPetData.ForEach(t =>
            {
                AllPetList.Add(t.PetId, new PetInfo(t));
            });
            for (int i = 1; i <= this.AllPetList.Count; i++)
            {
                if (this.PetFragDic.ContainsKey(this.AllPetList[i]))
                {
                    this.PetFragDic[this.AllPetList[i]] = 0;
                }
                else
                {
                    this.PetFragDic.Add(this.AllPetList[i], 0);
                }
            }
            CurrentPetSlot.Clear();
            for (int i = 1; i <= 1; i++)
            {
                CurrentPetSlot.Add(i, null);
            }
        }
        //得到要精炼到指定等级需要的属性石总数
        public int GetRefineNum(int level, PetQualityType type)
        {
           
            // The indexer throws if type has no refine entry. Levels outside 1..max give -1.
            int PetMaxLevel = PetReFineMaxLevel[type];
            if (level > PetMaxLevel || level <= 0) return -1;
            int num = 0;
            // Adds NeedNum of each row in list order until the first row whose CurLevel exceeds
            // level, so the list is read as sorted by level. With rows at levels 1, 2, 3 needing
            // 10, 20, 30, level 2 gives 30.
            foreach (var upData in LocalData.Instance.PetAttriRefineList)
            {
                if (upData.CurLevel <= level)
                {
                    num += upData.NeedNum;
                }
                else
                    return num;
            }
            return num;
        }
        //得到指定等级的属性精炼需要的属性石数量
        public ObscuredInt GetRefineLevelNum(int level, PetQualityType type)
        {
            // Same bounds as GetRefineNum, but returns only the NeedNum of the row for that one
            // level.
            int PetMaxLevel = PetReFineMaxLevel[type];
            if (level > PetMaxLevel || level <= 0) return -1;
            return LocalData.Instance.PetAttriRefineList.Find(t => t.CurLevel == level).NeedNum;

        }
        //得到宠物升到指定星级需要的数量
        public ObscuredInt GetStarUpNum(PetInfo pet, int level)
        {
            // Star rows are per pet, so the top star level is the number of rows with this pet's
            // id. With five rows, levels 1 to 5 are valid and 6 gives -1.
            var rule = LocalData.Instance.PetStarUpList.FindAll(t => t.Id == pet.PetID);
            int MaxLevel = rule.Count;
            if (level > MaxLevel || level <= 0) return -1;
            return rule.Find(t => t.CurLevel == level).NeedNum;
        }
        //得到宠物从1级到指定等级所需的经验
        public ObscuredInt GetLevelUpNum(int level)
        {
            // The level-up table's row count is the level cap. Summation works as in GetRefineNum:
            // with rows needing 100 and 150, level 2 gives 250.
            int MaxLevel = LocalData.Instance.PetLevelUpList.Count;
            if (level > MaxLevel || level <= 0) return -1;
            int num = 0;
            foreach (var upData in LocalData.Instance.PetLevelUpList)
            {
                if (upData.CurLevel <= level)
                {
                    num += upData.NeedNum;

                }
                else
                    return num;
            }
            return num;
        }
        //得到指定等级的宠物升级需要的经验
        public ObscuredInt GetLevelNum(int level)
        {
            // Experience for a single level, not the cumulative total.
            int PetMaxLevel = LocalData.Instance.PetLevelUpList.Count;
            if (level > PetMaxLevel || level <= 0) return -1;
            return LocalData.Instance.PetLevelUpList.Find(t => t.CurLevel == level).NeedNum;
        }
        //得到级别对应的技能升星的属性石
        public ObscuredInt GetSkillUpNum(int level)
        {
            // Skill star cost for one level, bounded by the PetSkillUpList row count.
            var MaxLevel = LocalData.Instance.PetSkillUpList.Count;
            if (level > MaxLevel || level <= 0) return -1;
            return LocalData.Instance.PetSkillUpList.Find(t => t.CurLevel == level).NeedNum;
        }
        //获得宠物的碎片数
        public ObscuredInt GetPetFragNum(int id)
        {
            // Throws KeyNotFoundException for an id that is not in AllPetList.
            return PetFragDic[AllPetList[id]];
        }
        //增加宠物的碎片数量，并发送消息
        public void AddPetFragNum(int id, int num)
        {
            // Updates the count and announces it under AddPetFrag. It then saves every pet's
            // fragments both locally and to the server.
            PetFragDic[AllPetList[id]] += num;
            UserDataEventManager.Instance.OnValueChange(null, null, "AddPetFrag");
            SavePetFragData();
        }
        //消耗宠物的碎片数量，并发送消息
        public void UsePetFragNum(int id, int num)
        {
            // Mirror of AddPetFragNum, subtracting instead and raising the key UsePetFrag.
            PetFragDic[AllPetList[id]] -= num;
            UserDataEventManager.Instance.OnValueChange(null, null, "UsePetFrag");
            SavePetFragData();
        }
        //合成宠物
        public bool GeneratePet(PetInfo pet)
        {
            // Needs at least NextStarUnlockNum fragments. With fewer, it shows a message and
            // returns false with nothing changed.
            if (PetFragDic[pet] < pet.NextStarUnlockNum)
            {
                MessageHelper.ShowShortMessage(new string[] { "碎片不足" });
                return false;
            }
            // The pet joins the owned list before Generate and is marked Available, so UpPet can
            // slot it.
            CurrentPetList.Add(pet);
            pet.Generate();
            pet.CurrentPetState = PetState.Available;
            UserDataEventManager.Instance.OnValueChange(null, null, "GeneratePet");
            string exStr = string.Format("合成宠物{0}", pet.PetName);
            ServerManager.Instance.UserBehavior("宠物事件", exStr);
            SavePetData();
            return true;
        }

        /// <summary>
        /// The pet in the slot is set back to Available before the slot is cleared, because after
        /// the clear CurrentPetSlot no longer reaches it. Slot contents and all pet data are then
        /// saved.
        /// </summary>
        public void BackPet(int PetSlotId)
        {
            CurrentPetSlot[PetSlotId].CurrentPetState = PetState.Available;
            CurrentPetSlot[PetSlotId] = null;

            UserDataEventManager.Instance.OnValueChange(null, null, "BackPet");
            string exStr = string.Format("下阵第{0}个宠物", PetSlotId.ToString());
            ServerManager.Instance.UserBehavior("宠物事件", exStr);
            SavePetSlotData();
            SavePetData();
        }

        public void UpPet(PetInfo pet)
        {
            // Only Available pets can be slotted; any other state leaves everything unchanged.
            if (pet.CurrentPetState != PetState.Available)
                return;

            // Fills the first empty slot in key order and returns there, which skips the behavior
            // log below.
            for (int i = 1; i <= this.CurrentPetSlot.Count; i++)
            {
                if (this.CurrentPetSlot[i] == null)
                {
                    this.CurrentPetSlot[i] = pet;
                    pet.CurrentPetState = PetState.Assist;
                    UserDataEventManager.Instance.OnValueChange(null, null, "UpPet");
                    SavePetSlotData();
                    SavePetData();
                    return;
                }
            }

            // With every slot full, the pet in slot 1 goes back to Available and the new pet takes
            // its place.
            CurrentPetSlot[1].CurrentPetState = PetState.Available;
            CurrentPetSlot[1] = null;
            CurrentPetSlot[1] = pet;
            pet.CurrentPetState = PetState.Assist;
            UserDataEventManager.Instance.OnValueChange(null, null, "UpPet");

            string exStr = string.Format("上阵第宠物{0}", pet.PetName);
            ServerManager.Instance.UserBehavior("宠物事件", exStr);
            SavePetSlotData();
            SavePetData();
        }

        #region 宠物染色
        /// <summary>
        /// Saves before raising GoldPet. That key is in the refresh list, which saves again and
        /// updates power.
        /// </summary>
        public void GoldenPet(PetInfo pet)
        {
            pet.GetGolden();
            SavePetData();
            SavePetSlotData();
            UserDataEventManager.Instance.OnValueChange(null, null, "GoldPet");
            string exStr = string.Format("{0}染成金色", pet.PetName);
            ServerManager.Instance.UserBehavior("宠物事件", exStr);
        }
        #endregion

        #region 宠物属性洗练
        //属性洗练
        public void WashAttriButes(List<int> theList, PetInfo pet)
        {
   
            // Each washed slot costs PetWashNum items of id 23. Three slots with PetWashNum 2 need
            // 6, and nothing changes when the player has fewer.
            if (ItemManager.Instance.GetItemNumById(23) < theList.Count * PetDrawingManager.Instance.PetWashNum)
            {
                MessageHelper.ShowShortMessage(new string[] { "宠物圣水不足！" });
                return;
            }
            ItemManager.Instance.UseItem(ItemManager.Instance.GetItemInfoByID(23), theList.Count * PetDrawingManager.Instance.PetWashNum);
            foreach (int theID in theList)
            {
                // Half the old slot's RefineTimes, rounded down, is refunded as item 24: 5 gives
                // 2, and 1 gives none. It must be read before the slot is replaced.
                int PrRefineTimes = pet.AssistAttriInfoSlot[theID].RefineTimes / 2;
                pet.AssistAttriInfoSlot[theID] = GetRandomAttribute(pet);
                if (PrRefineTimes > 0) ItemManager.Instance.AddItemByID(24, PrRefineTimes);
                // The new attribute starts with no refines, so washing it again refunds nothing
                // for it.
                pet.AssistAttriInfoSlot[theID].RefineTimes = 0;
            }

            // The washed slot ids travel as the event's new value.
            UserDataEventManager.Instance.OnValueChange(null, theList, "WashPetAttribute");
            string exStr = string.Format("{0}洗练", pet.PetName);
            ServerManager.Instance.UserBehavior("宠物事件", exStr);
            SavePetData();
        }
        //属性精炼
        public void RefineAttributes(List<int> theList, PetInfo pet)
        {
            
            // One item 24 is needed per slot being refined.
            if (ItemManager.Instance.GetItemNumById(24) < theList.Count)
            {
                MessageHelper.ShowShortMessage(new string[] { "宠物精元不足!" });
                return;
            }
            // Every slot is checked before any item is used, so one maxed slot cancels the whole
            // refine at no cost.
            for (int i = 0; i < theList.Count; i++)
            {
                if (pet.AssistAttriInfoSlot[theList[i]].NextAttriRefineNum == -1)
                {
                    MessageHelper.ShowShortMessage(new string[] { "不能精炼满级属性！" });
                    return;
                }
            }
            ItemManager.Instance.UseItem(ItemManager.Instance.GetItemInfoByID(24), theList.Count);
            List<PetAttributeResult> results = new List<PetAttributeResult>();
            foreach (int theID in theList)
            {
                // A null result adds nothing. Each non-null result is tagged with its slot id and
                // sent as the event's new value.
                PetAttributeResult theResult = pet.AssistAttriInfoSlot[theID].RefineUp();
                if (theResult != null)
                {
                    theResult.SlotID = theID;
                    results.Add(theResult);
                }
            }
            UserDataEventManager.Instance.OnValueChange(null, results, "RefinePetAttribute");
            string str = string.Empty;
            // Joins slot ids with trailing commas, for example 0,2, for the behavior log.
            for (int i = 0; i < theList.Count; i++)
            {
                str += theList[i].ToString() + ",";
            }
            string exStr = string.Format("{0}精炼" + str, pet.PetName);
            ServerManager.Instance.UserBehavior("宠物事件", exStr);
            SavePetData();
        }
        //得到一个随机属性
        public PetAssistAttriInfo GetRandomAttribute(PetInfo pet)
        {
          
            // Builds a weighted pool from every template, with each weight truncated to int, and
            // draws one id.
            List<RandomObject> ObjectList = new List<RandomObject>();
            for (int i = 0; i < AllAssistAttriInfo.Count; i++)
            {
                RandomObject randomObject = new RandomObject();
                randomObject.Id = AllAssistAttriInfo[i].AttriID;
                randomObject.Weight = (int)AllAssistAttriInfo[i].Weight;
                ObjectList.Add(randomObject);

            }
            int theRandomID = RandomHelper.GetRandomList(ObjectList, 1)[0].Id;
            // Returns GetCopy of the matching template rather than the template itself, with
            // thisParent set to the pet's quality.
            var returnResult = AllAssistAttriInfo.Find(t => t.AttriID == theRandomID).GetCopy();
            returnResult.thisParent = pet.ThisQuality;
            return returnResult;
        }

        #endregion

        #region 宠物技能/等级提升
        /// <summary>
        /// Only the first skill in PetSkillList is raised. An UnLockNextStarNum of -1 means that
        /// skill is at its top star.
        /// </summary>
        public void PetSkillUp(PetInfo pet)
        {
            
            if (pet.PetSkillList[0].UnLockNextStarNum == -1)
            {
                MessageHelper.ShowShortMessage(new string[] { "已经满级" });
                return;
            }
            int needItemCount = pet.PetSkillList[0].UnLockNextStarNum;
            if (ItemManager.Instance.GetItemNumById(25) >= needItemCount)
            {
                ItemManager.Instance.UseItem(25, needItemCount);
                // A copy taken before SkillStarUP becomes the event's old value, so listeners can
                // compare before and after.
                var oldSkillData = pet.PetSkillList[0].GetCopy();
                pet.PetSkillList[0].SkillStarUP();
                UserDataEventManager.Instance.OnValueChange(oldSkillData, pet.PetSkillList[0], "PetSkillUp");
                string exStr = string.Format("{0}技能升星", pet.PetName);
                ServerManager.Instance.UserBehavior("宠物事件", exStr);
                SavePetData();
            }
            else
            {
                MessageHelper.ShowShortMessage(new string[] { "宠物晶石不足！" });
                return;
            }
        }
        #endregion

        #region 等级提升
        //宠物等级提升，需要材料
        public void PetLevelUp(PetInfo pet, ItemInfo petFeed)
        {
            // A NextLevelUpNum of -1 means the pet is at its cap. Otherwise one petFeed is used
            // and its UsedValue is added as experience.
            if (pet.NextLevelUpNum == -1)
            {
                MessageHelper.ShowShortMessage(new string[] { "已满级" });
                return;
            }
            ItemManager.Instance.UseItem(petFeed, 1);
            pet.AddExp(petFeed.UsedValue);
            UserDataEventManager.Instance.OnValueChange(null, null, "PetLevelUp");
            string exStr = string.Format("{0}升级", pet.PetName);
            ServerManager.Instance.UserBehavior("宠物事件", exStr);
            SavePetData();
        }
        //一键升级
        public void PetLevelUpOne(PetInfo pet)
        {
            // Experience still needed to reach the next level.
            int targetExp = pet.NextLevelUpNum - pet.CurExp;
            //如果打到最高级别，则无法提升等级
            if (pet.NextLevelUpNum == -1)
            {
                MessageHelper.ShowShortMessage(new string[] { "不能超过人物等级" });
                return;
            }
            // Tries feed items 30 to 33 in order as i runs from 1 to 4, moving to the next one
            // only when the current one runs out before the target is met.
            int i = 1;
            while (targetExp > 0 && i < 5)
            {
                // UsePetFeed returns the remaining need, which can drop below zero; that also ends
                // the loop.
                targetExp = UsePetFeed(targetExp, ItemManager.Instance.GetItemInfoByID(30 + i - 1),pet);
                i++;
            }
            // If the pet is still short after all four feeds, a message is shown, but the
            // experience already gained stays and is saved.
            if (targetExp > 0)
            {
                MessageHelper.ShowShortMessage(new string[] { "吃完了" });
            }
            UserDataEventManager.Instance.OnValueChange(null, null, "PetLevelUpOne");
            string exStr = string.Format("{0}升级", pet.PetName);
            ServerManager.Instance.UserBehavior("宠物事件", exStr);
            SavePetData();
        }
        //使用粮食添加经验
        public int UsePetFeed(int targetNum, ItemInfo petFeed, PetInfo pet)
        {
            // Uses one item per pass while any remain, and each adds its full UsedValue. With 50
            // still needed and a UsedValue of 80, one item is used and -30 is returned.
            while (targetNum > 0 && ItemManager.Instance.GetItemNumById(petFeed.ID) > 0)
            {
                targetNum -= petFeed.UsedValue;
                ItemManager.Instance.UseItem(petFeed, 1);
                pet.AddExp(petFeed.UsedValue); 


            }
            return targetNum;

        }

        #endregion

        #region 宠物信息刷新
        //刷新宠物信息
        public void RefreshPetInfo()
        {
            // Saves pets and slots, tells TotalPowerChangeEvent under the key Pet, then has the
            // hero rebuild its pets.
            PetManager.Instance.SavePetData();
            PetManager.Instance.SavePetSlotData();
            TotalPowerChangeEvent.Instance.OnValueChange(null, null, "Pet");

            RoleManager.Instance.MyHero().UpdatePets();
        }

        public void RefreshPetSlot()
        {
            // One slot plus one per ReBornLevel, capped at three: level 0 gives 1, level 1 gives
            // 2, and level 5 gives 3.
            int theNum = 1;
            theNum += UpgradeManager.Instance.ReBornLevel;
            theNum = theNum > 3 ? 3 : theNum;
            for (int i = 1; i <= theNum; i++)
            {
                UnLockSlot(i);
            }

        }

        /// <summary>
        /// Adds the slot empty only if it is missing, so pets already slotted keep their places.
        /// </summary>
        public void UnLockSlot(int id)
        {
            if (CurrentPetSlot.ContainsKey(id))
            {
                return;
            }
            else
                CurrentPetSlot.Add(id, null);
        }

        public void OpenEggWhenGuider()
        {
            // Does nothing when there are no eggs.
            if (PetDrawingManager.Instance.CurrentPetEggList == null || PetDrawingManager.Instance.CurrentPetEggList.Count == 0)
            {
                return;
            }
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.PetCommon))
            {
                var reward = PetDrawingManager.Instance.UsePetEgg();
                RewardHelper.ShowPetChest(reward, "PetEgg");
            }
            else
            {
                // The message shows the stage number that unlocks PetCommon.
                string title = "通过第" + GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.PetCommon].UnlockStage.ToString() + "关解锁";

                MessageHelper.ShowShortMessage(new string[] { title });
            }
        }

        public void RebornPet()
        {
            // Clearing the slots drops every assigned pet from its slot, and those pets return to
            // Available below.
            CurrentPetSlot.Clear();
            // Slots are rebuilt empty, up to the count that ReBornLevel allows.
            RefreshPetSlot();
            foreach (var pet in AllPetList)
            {
                if (pet.Value.CurrentPetState == PetState.Assist)
                    pet.Value.CurrentPetState = PetState.Available;
                // Owned pets go back to level 1 and Locked pets to level 0; both lose all
                // experience.
                if (pet.Value.CurrentPetState != PetState.Locked)
                {
                    pet.Value.CurrentLevel = 1;
                    pet.Value.CurExp = 0;
                }
                    
                else
                {
                    pet.Value.CurrentLevel = 0;
                    pet.Value.CurExp = 0;
                }
                    
            }
            SavePetData();
            SavePetSlotData();
        }

        #endregion
        #region 宠物数据保存
        public void SavePetFragData()
        {
            // One entry per pet in PetFragDic, including zero counts.
            List<PetFragSaveData> saveDataList = new List<PetFragSaveData>();
            foreach (var petFrag in PetFragDic)
            {
                PetFragSaveData tempFrag = new PetFragSaveData();
                tempFrag.PetId = petFrag.Key.PetID;
                tempFrag.Value = petFrag.Value;
                saveDataList.Add(tempFrag);
            }
            LocalSaveDataManager.Instance.SaveHeroData("_PetFragSaveData", saveDataList);
            ServerDataManager.Instance.SaveServerPetFragData(saveDataList);
        }

        public void LoadPetFragData()
        {
            // Only pets named in the save are overwritten; the others keep the zeros set at setup.
            // An id missing from AllPetList throws.
            List<PetFragSaveData> saveDataList = LocalSaveDataManager.Instance.LoadHeroDataList<PetFragSaveData>("_PetFragSaveData");
            if (saveDataList != null)
            {
                foreach (var petFrag in saveDataList)
                {
                    var thePet = AllPetList[petFrag.PetId];
                    PetFragDic[thePet] = petFrag.Value;
                }
            }
        }

        public void LoadPetFragDataFromServer(LitJson.JsonData data)
        {
            // Expects a petData object holding PetFragData. Its entries are applied as in
            // LoadPetFragData.
            LitJson.JsonData dataJson = data["petData"];
            List<PetFragSaveData> saveDataList = JsonHelper.JsonToClasses<PetFragSaveData>(dataJson["PetFragData"].ToString());
            if (saveDataList != null)
            {
                foreach (var petFrag in saveDataList)
                {
                    var thePet = AllPetList[petFrag.PetId];
                    PetFragDic[thePet] = petFrag.Value;
                }
            }
        }

        /// <summary>
        /// This overload writes locally and hands the list back without sending it to the server.
        /// </summary>
        public void SavePetData(out List<PetSaveData> outSaveList)
        {
            List<PetSaveData> saveList = new List<PetSaveData>();
            foreach (var pet in this.AllPetList)
            {
                saveList.Add(pet.Value.GetSaveData());
            }
            LocalSaveDataManager.Instance.SaveHeroData("_PetSaveData", saveList);
            outSaveList = saveList;
        }

        /// <summary>
        /// Takes a snapshot of every pet, not only owned ones, and saves it locally and to the
        /// server.
        /// </summary>
        public void SavePetData()
        {
            List<PetSaveData> saveList = new List<PetSaveData>();
            foreach (var pet in this.AllPetList)
            {
                saveList.Add(pet.Value.GetSaveData());
            }
            LocalSaveDataManager.Instance.SaveHeroData("_PetSaveData", saveList);
            ServerDataManager.Instance.SaveServerPetData(saveList);
        }

        public void LoadPetSaveData()
        {
            // Cleared first so that repeated loads don't add owned pets twice.
            CurrentPetList.Clear();
            List<PetSaveData> saveList = LocalSaveDataManager.Instance.LoadHeroDataList<PetSaveData>("_PetSaveData");
            if (saveList != null)
            {
                saveList.ForEach(t =>
                {
                    this.AllPetList[t.PetId].ResolveData(t);
                });
                // FixPetLevel runs on every pet, including pets absent from the save. A pet counts
                // as owned when its CurrentStar is at least 1.
                foreach (var pet in this.AllPetList)
                {
                    pet.Value.FixPetLevel();
                    if (pet.Value.CurrentStar >= 1)
                    {
                        this.CurrentPetList.Add(pet.Value);
                    }
                }

            }
        }

        /// <summary>
        /// Works like LoadPetSaveData, taking the list from petData.PetData.
        /// </summary>
        public void LoadPetDataFromServer(LitJson.JsonData data)
        {
            CurrentPetList.Clear();
            LitJson.JsonData dataJson = data["petData"];
            List<PetSaveData> saveList = JsonHelper.JsonToClasses<PetSaveData>(dataJson["PetData"].ToString());
            if (saveList != null)
            {
                saveList.ForEach(t =>
                {
                    this.AllPetList[t.PetId].ResolveData(t);
                });
                foreach (var pet in this.AllPetList)
                {
                    pet.Value.FixPetLevel();
                    if (pet.Value.CurrentStar >= 1)
                    {
                        this.CurrentPetList.Add(pet.Value);
                    }
                }

            }
        }

        #endregion

        #region 宠物上阵数据保存
        /// <summary>
        /// Local-only overload that returns the slot list.
        /// </summary>
        public void SavePetSlotData(out List<PetSaveData> outSaveData)
        {
            List<PetSaveData> saveList = new List<PetSaveData>();
            for (int i = 0; i < this.CurrentPetSlot.Count; i++)
            {
                if (this.CurrentPetSlot[i + 1] != null)
                {
                    var temp = this.CurrentPetSlot[i + 1].GetSaveData();
                    saveList.Add(temp);
                }

            }
            LocalSaveDataManager.Instance.SaveHeroData("_PetSlotSaveData", saveList);
            outSaveData = saveList;
        }

        public void SavePetSlotData()
        {
            List<PetSaveData> saveList = new List<PetSaveData>();
            // Reads slots by keys 1..Count and skips empty ones, so the list is compacted: slots
            // 1=A, 2 empty, 3=B are saved as [A, B].
            for (int i = 0; i < this.CurrentPetSlot.Count; i++)
            {
                if (this.CurrentPetSlot[i + 1] != null)
                {
                    var temp = this.CurrentPetSlot[i + 1].GetSaveData();
                    saveList.Add(temp);
                }

            }
            LocalSaveDataManager.Instance.SaveHeroData("_PetSlotSaveData", saveList);
            ServerDataManager.Instance.SaveServerPetSlotData(saveList);
        }

        public void LoadPetSlotSaveData()
        {

            // Every Assist pet is first set back to Available, even when nothing was saved. Saved
            // pets then fill slots 1, 2 and onward in list order, and the indexer adds a slot key
            // if it is missing.
            List<PetSaveData> saveList = LocalSaveDataManager.Instance.LoadHeroDataList<PetSaveData>("_PetSlotSaveData");
            foreach (var pet in this.AllPetList)
            {
                if (pet.Value.CurrentPetState == PetState.Assist)
                {
                    pet.Value.CurrentPetState = PetState.Available;
                }
            }
            if (saveList != null && saveList.Count != 0)
            {
                for (int i = 1; i <= saveList.Count; i++)
                {
                    PetInfo pet = this.AllPetList[saveList[i - 1].PetId];
                    pet.CurrentPetState = PetState.Assist;
                    this.CurrentPetSlot[i] = pet;
                }
            }

        }

        public void LoadPetSlotDataFromServer(LitJson.JsonData data)
        {
            LitJson.JsonData dataJson = data["petData"];
            List<PetSaveData> saveList = JsonHelper.JsonToClasses<PetSaveData>(dataJson["PetSlotData"].ToString());
            // Unlike the local load, this resets Assist states only when the server list has
            // entries. An empty list leaves states and slots untouched.
            if (saveList != null && saveList.Count != 0)
            {
                foreach (var pet in this.AllPetList)
                {
                    if (pet.Value.CurrentPetState == PetState.Assist)
                    {
                        pet.Value.CurrentPetState = PetState.Available;
                    }
                }
                for (int i = 1; i <= saveList.Count; i++)
                {
                    PetInfo pet = this.AllPetList[saveList[i - 1].PetId];
                    pet.CurrentPetState = PetState.Assist;
                    this.CurrentPetSlot[i] = pet;
                }
            }
        }
        #endregion
    }
}
