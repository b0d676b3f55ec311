/*
 * Serializable raw jewel skill record; JewelSkillInfo's constructor copies these fields and parses
 * SkillEffect by enum name.
 */
using UnityEngine;

namespace IxdeZo.Data
{
    [System.Serializable]
    public class JewelSkillData
    {
        public int Id;
        public string Describe;
        public float CD;
        public string SkillName;
        public float LastTime;
        public string SkillEffect;
    }
}
