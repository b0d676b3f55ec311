/*
 * Holds one role's runtime state for a skill: its base data, a cooldown multiplier, the remaining
 * cooldown, a trigger flag and refresh lock flags. Init must supply the base data before
 * SkillCDInGame is read.
 */
using UnityEngine;
using IxdeZo.DataInterface;
using IxdeZo;
namespace IxdeZo.Skill
{
    public class RoleSkillData
    {
        public float SkillCDInGame
        {
            get
            {
                // Base cooldown times CDRatio; SkillCD 10 with CDRatio 0.8 gives 8.
                return SkillBaseData.SkillCD * CDRatio;
            }
        }
        public ISkillData SkillBaseData;
        public float CDRatio = 1;
        /// <summary>
        /// 剩余75锁定
        /// </summary>
        public bool RefreshFlag75;
        /// <summary>
        /// 剩余50锁定
        /// </summary>
        public bool RefreshFlag50;
        /// <summary>
        /// 剩余25锁定
        /// </summary>
        public bool RefreshFlag25;
        /// <summary>
        /// 剩余80锁定
        /// </summary>
        public bool RefreshFlag80;
        /// <summary>
        /// 剩余40锁定
        /// </summary>
        public bool RefreshFlag40;
        public float SkillCDRemain = 1.5f;
        public bool IsAbleToTrigger = true;
        public void Init(ISkillData baseData)
        {
            SkillBaseData = baseData;
            // Skills with ID 49 or above start with their full base cooldown remaining, without
            // CDRatio applied. Lower IDs keep the default 1.5.
            if (baseData.SkillID >= 49)
            {
                SkillCDRemain = SkillBaseData.SkillCD;
            }
        }

    }
    
}
