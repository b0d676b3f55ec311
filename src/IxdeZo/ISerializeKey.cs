namespace IxdeZo
{
    /// <summary>
    /// An object saved as a whole under its own PlayerPrefs key.
    /// </summary>
    public interface ISerializeKey
    {
        string key { get; }
    }
}
