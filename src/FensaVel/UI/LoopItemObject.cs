namespace FensaVel.UI
{
    /// <summary>
    /// One row shown by a LoopScrollView: the row's root widget.
    /// </summary>
    public class LoopItemObject
    {
        public UIWidget widget;
    }
}
