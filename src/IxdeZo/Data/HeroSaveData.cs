/*
 * Serializable save records for one hero: common progress and currency values, base attribute
 * points, and slot and fragment entries for skills and geniuses. The slot and fragment classes
 * each have a field-setting constructor and an empty one that leaves IDs and counts at zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [Serializable]
    public class HeroCommonSaveData
    {
        public int BagCapacity;
        public int CurMaxStage;
        public int LeftAttribute;
        public int CurLevel;
        public float CurExp;
        public float Gold;
        public int Diamond;
        public int MeltValue;
        public int CurrentHonour;
        public int FriendCoin;
        public int TotalHonour;
        public string UserHeroName;
        public int BonusScore;
        public int WinCount;
        public int LoseCount;
        /// <summary>
        /// Has no initializer, so it stays null unless it is assigned or filled by deserialization.
        /// </summary>
        public List<int> StageChestGetData;
    }


    [Serializable]
    public class UserAttriSaveData
    {
        public float Strength;
        public float Agility;
        public float Intelligence;
        public float Spirit;
        public float Stamina;
        public float Luck;
    }


    /// <summary>
    /// 技能插槽保存数据
    /// </summary>
    [Serializable]
    public class SkillSlotSaveData
    {
        public int SlotID;
        public int SkillID;

        public SkillSlotSaveData(int sId, int skillId)
        {
            SlotID = sId;
            SkillID = skillId;
        }

        public SkillSlotSaveData()
        {

        }
    }

    /// <summary>
    /// 天赋插槽保存数据
    /// </summary>
    [Serializable]
    public class GeniusSlotSaveData
    {
        /// <summary>
        /// Records which genius ID sits in which slot.
        /// </summary>
        public int SlotID;
        public int GeniusID;
        public GeniusSlotSaveData(int sId, int gId)
        {
            SlotID = sId;
            GeniusID = gId;
        }

        public GeniusSlotSaveData()
        {

        }
    }

    [Serializable]
    public class GeniusFragSaveData
    {
        /// <summary>
        /// Fragment count held for one genius ID; fragments are spent when a genius is unlocked or
        /// leveled.
        /// </summary>
        public int GeniusID;
        public int CurNum;

        public GeniusFragSaveData(int geId, int num)
        {
            GeniusID = geId;
            CurNum = num;
        }

        public GeniusFragSaveData()
        {

        }
    }
}
