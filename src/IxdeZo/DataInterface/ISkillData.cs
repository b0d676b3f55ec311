using IxdeZo.Data;

namespace IxdeZo.DataInterface
{
    /// <summary>
    /// A skill as the fight uses it: hero, monster, jewel and pet skills and pet assist
    /// attributes.
    /// </summary>
    public interface ISkillData
    {
        int SkillID { get; }
        string SkillName { get; }
        SkillType SkillType { get; }
        RoleSkillEffect SkillEffect { get; }
        float SkillCD { get; }
        float SkillLastTime { get; }
        float SkillValue { get; }
        float SkillFixDamage { get; }
    }
}
