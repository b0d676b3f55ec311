/*
 * Loads every monster skill row into a dictionary keyed by id for MonsterInfo.AddMSkill to copy
 * from; Dictionary.Add throws if two rows share an id.
 */
using UnityEngine;
using System.Collections.Generic;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp]
    [Hotfix]
    public class MonsterSkillManager : Singleton<MonsterSkillManager>
    {
        public Dictionary<int, MonsterSkillInfo> MSkillDic = new Dictionary<int, MonsterSkillInfo>();

        public override void InitLocalData()
        {
            MonoSingleton<LocalData>.Instance.MonsterSkillDataList.ForEach(mSkillData =>
            {
                MSkillDic.Add(mSkillData.ID, new MonsterSkillInfo(mSkillData));
            }
           );
        }
    }
}
