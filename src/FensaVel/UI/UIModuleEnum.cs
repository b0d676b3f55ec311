namespace FensaVel.UI
{
    /// <summary>
    /// The game area a window belongs to; the UIWindowDataList table names it by these names.
    /// </summary>
    public enum UIModuleEnum
    {
        Common,
        Login,
        Hero,
        Bag,
        Pet,
        Genius,
        Guild,
        Friend,
        Mail,
        Chat,
        Store,
        Activity,
        Pvp,
        Dungeon,
    }
}
