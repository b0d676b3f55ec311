namespace FensaVel
{
    /// <summary>
    /// A value change: the old and new value (either may be null) and the key naming what changed.
    /// </summary>
    public delegate void ValueChangeDelete(object oldValue, object newValue, string key);
}
