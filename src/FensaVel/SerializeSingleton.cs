using IxdeZo;
using FensaVel.Helper;

namespace FensaVel
{
    /// <summary>
    /// A singleton that keeps itself in PlayerPrefs under its own key: on first use the copy saved
    /// there is loaded, or a new one is made when nothing has been saved yet.
    /// </summary>
    public class SerializeSingleton<T> where T : class, ISerializeKey, new()
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                    T saved = MonoSingleton<DBHelper>.Instance.LoadPlayerPref<T>(instance.key);
                    if (saved != null)
                    {
                        instance = saved;
                    }
                }
                return instance;
            }
        }
    }
}
