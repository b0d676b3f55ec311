namespace FensaVel
{
    /// <summary>
    /// A source of value-change notifications that listeners subscribe to.
    /// </summary>
    public interface IValueChangeEvent
    {
        event ValueChangeDelete ValueChangeEvent;
    }
}
