namespace IxdeZo.UI
{
    /// <summary>
    /// Which pet cultivate page an assist attribute row belongs to.
    /// </summary>
    public enum PageType
    {
        Wash,
        Refine,
    }
}
