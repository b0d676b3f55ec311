namespace IxdeZo.Utils
{
    /// <summary>
    /// The same singleton as the global Singleton&lt;T&gt;, under the name the stage code uses:
    /// IxdeZo.Utils.Singleton&lt;X&gt;.Instance and Singleton&lt;X&gt;.Instance are one object.
    /// </summary>
    public class Singleton<T> : global::Singleton<T> where T : new()
    {
    }
}
