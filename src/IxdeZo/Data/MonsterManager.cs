/*
 * Holds the monster templates and hands out levelled copies of them. InitLocalData pairs each
 * MonsterData row with the MonsterAttriData row of the same ID and builds one MonsterInfo per
 * pair. The two copy methods clone a template and level it from the current stage or from the
 * current secret stage. GetGroupIndex fills the paired melee and shoot model groups on first use
 * and draws one group index, which MonsterInfo.SetRandomModelName then reads.
 */
using System.Collections.Generic;
using System;
using XLua;
using IxdeZo.DataInterface;
using IxdeZo.Data;
using UnityEngine;


namespace IxdeZo.Data
{
    [LuaCallCSharp]
    [Hotfix]
    public class MonsterManager : Singleton<MonsterManager>
    {
        /// <summary>
        /// Templates at level 0; the copy methods clone from here, so callers get independent skill
        /// lists and levels.
        /// </summary>
        public List<MonsterInfo> MonsterList = new List<MonsterInfo>();

        /// <summary>
        /// Filled lazily by GetGroupIndex. Index i here pairs with index i of ShootGroup, and both
        /// hold the model names of group i+1.
        /// </summary>
        public List<string[]> MeleeGroup = new List<string[]>();

        string[] MeleeGroup1 = new string[] { "Monster_1_1" };

        string[] MeleeGroup2 = new string[] { "Monster_2_1", "Monster_2_2" };

        string[] MeleeGroup3 = new string[] { "Monster_3_1" };

        string[] MeleeGroup4 = new string[] { "Monster_4_1" };

        string[] MeleeGroup5 = new string[] { "Monster_5_1" };

        string[] MeleeGroup6 = new string[] { "Monster_6_1" };

        string[] MeleeGroup7 = new string[] { "Monster_7_1" };

        public List<string[]> ShootGroup = new List<string[]>();

        string[] ShootGroup1 = new string[] { "Monster_1_2", "Monster_1_3" };

        string[] ShootGroup2 = new string[] { "Monster_2_3" };

        string[] ShootGroup3 = new string[] { "Monster_3_2" };

        string[] ShootGroup4 = new string[] { "Monster_4_2" };

        string[] ShootGroup5 = new string[] { "Monster_5_2" };

        string[] ShootGroup6 = new string[] { "Monster_6_2" };

        string[] ShootGroup7 = new string[] { "Monster_7_2" };

        /// <summary>
        /// MonsterInfo builds skills and talents while it is constructed, so MonsterSkillManager
        /// and GeniusManager must be initialised before this. A row with no matching attribute row
        /// is logged and skipped; if several attribute rows share an ID, the first one wins.
        /// </summary>
        public override void InitLocalData()
        {
            foreach (MonsterData mData in MonoSingleton<LocalData>.Instance.MonsterDataList)
            {
                MonsterAttriData mAttri = MonoSingleton<LocalData>.Instance.MonsterAttriList.Find(
                    (MonsterAttriData attri) =>
                    {
                        return attri.ID == mData.ID;
                    });
                if (mAttri == null)
                {
                    Debug.Log("未找到对应ID的属性数据" + mData.ID);
                    continue;
                }
                MonsterList.Add(new MonsterInfo(mData, mAttri));
            }
        }

        /// <summary>
        /// The id must belong to a loaded template, because GetCopy is called on the result of
        /// Find. The copy is levelled to the current stage's monster level.
        /// </summary>
        public MonsterInfo GetMonsterCopyByID(int id)
        {
            var monster = MonsterList.Find(m =>
            {
                return m.ID == id;
            }).GetCopy();
            monster.SetLevel(StageManager.Instance.CurrentStage.MonLevel);
            return monster;
        }

        /// <summary>
        /// Same as GetMonsterCopyByID, but the copy is levelled to the current secret stage's boss
        /// level.
        /// </summary>
        public MonsterInfo GetSecretMonsterCopyByID(int id)
        {
            var monster = MonsterList.Find(m =>
            {
                return m.ID == id;
            }).GetCopy();
            monster.SetLevel(SecretStageManager.Instance.CurrentSecretInfo.CurrentBossLevel);
            return monster;
        }

        /// <summary>
        /// Both lists get their seven groups the first time this runs. The index drawn is 0 to 6,
        /// since the int upper bound is exclusive, and it is valid for either list.
        /// </summary>
        public int GetGroupIndex()
        {
            int index = 0;

            if (MeleeGroup.Count == 0)
            {
                MeleeGroup.Add(MeleeGroup1);
                MeleeGroup.Add(MeleeGroup2);
                MeleeGroup.Add(MeleeGroup3);
                MeleeGroup.Add(MeleeGroup4);
                MeleeGroup.Add(MeleeGroup5);
                MeleeGroup.Add(MeleeGroup6);
                MeleeGroup.Add(MeleeGroup7);
            }

            if (ShootGroup.Count == 0)
            {
                ShootGroup.Add(ShootGroup1);
                ShootGroup.Add(ShootGroup2);
                ShootGroup.Add(ShootGroup3);
                ShootGroup.Add(ShootGroup4);
                ShootGroup.Add(ShootGroup5);
                ShootGroup.Add(ShootGroup6);
                ShootGroup.Add(ShootGroup7);
            }

            index = UnityEngine.Random.Range(0, MeleeGroup.Count);

            return index;
        }

    }

}
