namespace com.alriro.lib.core
{
    /// <summary>
    /// The same singleton as the global Singleton&lt;T&gt;, under the name the map code uses.
    /// </summary>
    public class Singleton<T> : global::Singleton<T> where T : new()
    {
    }
}
