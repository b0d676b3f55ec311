using System.Collections.Generic;

namespace IxdeZo.DataInterface
{
    /// <summary>
    /// A pet that follows a role into the fight (PetInfo, TempPetClass).
    /// </summary>
    public interface IPetData
    {
        int PetID { get; }
        string PetName { get; }
        string PetModelName { get; }
        int MaterialID { get; }
        float Height { get; }
        float ColliderRadius { get; }
        float MoveSpeed { get; }
        float ScaleValue { get; }
        float SkillInterval { get; }
        List<ISkillData> MySkillList { get; }
    }
}
