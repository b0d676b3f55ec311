/*
 * Keeps the skill templates built from local table data and answers queries about them and about
 * the current hero's skills: filtering by hero, counting skills at or above a level, and scoring
 * fight power from slotted skills.
 */
using System.Collections.Generic;
using XLua;

namespace IxdeZo.Data
{
    [XLua.LuaCallCSharp]
    [XLua.Hotfix]
    public class SkillManager : Singleton<SkillManager>
    {
        public List<SkillInfo> AllSkillList = new List<SkillInfo>();
        
        //计算所有技能战力
        public int GetAllSkillFightPower()
        {
            // Each slotted skill adds 175 per level; e.g. slotted skills at levels 2 and 3 give
            // 175 × 5 = 875.
            int power = 0;
            foreach (var pair in User.Me.CurHero.SkillSlotInfo)
            {
                if (pair.Value != null)
                    power += 175 * pair.Value.CurrentLevel;
            }
            return power;
        }

        /// <summary>
        /// Appends without clearing, so running it again adds every template a second time.
        /// </summary>
        public override void InitLocalData()
        {
            foreach (SkillData skillDataTemp in LocalData.Instance.SkillDataList)
            {
                SkillInfo skill = new SkillInfo(skillDataTemp);
                AllSkillList.Add(skill);
            }
        }

        public List<SkillInfo> GetHeroAllSkillList(HeroType theHeroType)
        {
            List<SkillInfo> heroSkillTemp = AllSkillList.FindAll(skill => theHeroType == skill.SkillHeroType);
            return heroSkillTemp;
        }
        
        public int GetSkillNumByLevel(int level)
        {
            List<SkillInfo> list = User.Me.CurHero.SkillList.FindAll(t => t.CurrentLevel >= level);
            if (list == null)
                return 0;
            return list.Count;
        }

    }
}
