using System.Collections.Generic;
using IxdeZo.Data;

namespace IxdeZo.DataInterface
{
    /// <summary>
    /// What a fight needs to know of a hero or monster; HeroInfo and MonsterInfo provide it and
    /// RoleData is built from it.
    /// </summary>
    public interface IRoleData
    {
        int ID { get; }
        int RoleID { get; }
        string RoleName { get; }
        RoleTypeEnum RoleType { get; }
        int RoleLevel { get; }
        HeroType HeroType { get; }
        DamageType DamageType { get; }
        RoleFightMode FightMode { get; }
        List<ISkillData> MySkillList { get; }
        List<IGeniusData> MyGeniusList { get; }
        List<JewelSkillInfo> MyJewelSkillList { get; }
        List<IPetData> MyPetList { get; }
        int MaterialID { get; }
        float Height { get; }
        float ColliderRadius { get; }
        float ScaleValue { get; }
        float MoveSpeed { get; }
        float AttackInterval { get; }
        float ShootRange { get; }
        float MaxHP { get; }
        float Attack { get; }
        float Armour { get; }
        float MagicRes { get; }
        float Dodge { get; }
        float Hit { get; }
        float Tenacity { get; }
        float Crit { get; }
        float Arp { get; }
        float Mgp { get; }
    }
}
