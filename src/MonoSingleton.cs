using UnityEngine;

/// <summary>
/// Base of the game's component singletons. Instance is the component of that type in the loaded
/// scenes; if there is none, one is created on a new object that survives scene loads. OnInit runs
/// once, when Instance first finds or creates the component.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                MonoSingleton<T> singleton = instance as MonoSingleton<T>;
                if (singleton != null)
                {
                    singleton.OnInit();
                }
            }
            return instance;
        }
    }

    protected virtual void OnInit()
    {
    }
}
