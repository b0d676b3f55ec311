namespace IxdeZo.UI
{
    /// <summary>
    /// VIP levels compared with PrivilegeManager.UserPrivilege: V_0 is no VIP, V_15 the top level.
    /// </summary>
    public static class PrivilegeLevel
    {
        public const int V_0 = 0;
        public const int V_15 = 15;
    }
}
