namespace FensaVel
{
    /// <summary>
    /// A listener that subscribes its UIResponceOnValueChange to an IValueChangeEvent source.
    /// </summary>
    public interface IValueChangeEventListener
    {
        void Register(IValueChangeEvent valueChangeEvent);

        void UnRegister(IValueChangeEvent valueChangeEvent);

        void UIResponceOnValueChange(object oldValue, object newValue, string key);
    }
}
