namespace FensaVel.UI
{
    /// <summary>
    /// How a window stacks: Fixed stays open beside the others (menus, HUD), Normal replaces the
    /// current page, PopUp opens over everything and is closed on its own.
    /// </summary>
    public enum UIWindowType
    {
        Fixed,
        Normal,
        PopUp,
    }
}
