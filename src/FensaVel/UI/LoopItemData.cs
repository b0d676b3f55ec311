namespace FensaVel.UI
{
    /// <summary>
    /// The data behind one row of a LoopScrollView; each list derives its own row data from it.
    /// </summary>
    public class LoopItemData
    {
    }
}
