/// <summary>
/// Base of the game's plain (non-component) singletons. Instance is created on first use; the
/// Init hooks are called by GameManager and LocalDataManager at their points of the start-up.
/// </summary>
public class Singleton<T> where T : new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }

    /// <summary>
    /// Sets up the class's own containers; subclasses call it from their constructors.
    /// </summary>
    public virtual void InitClassData()
    {
    }

    /// <summary>
    /// Reads the config tables once the localdata bundle is loaded.
    /// </summary>
    public virtual void InitLocalData()
    {
    }

    /// <summary>
    /// Subscribes to the server events and value-change events the class handles.
    /// </summary>
    public virtual void InitEventListener()
    {
    }

    /// <summary>
    /// Resets the per-hero state for a newly created hero.
    /// </summary>
    public virtual void InitNewHeroData()
    {
    }
}
