namespace FensaVel.Guider
{
    /// <summary>
    /// The game features that open one by one as the hero passes stages.
    /// </summary>
    public enum ModuleEnum
    {
        Team,
        Skill,
        Attribute,
        Refine,
        Genius,
        Artifact,
        FastFight,
        PVP,
        PetCommon,
    }
}
