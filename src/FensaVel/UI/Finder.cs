using UnityEngine;

namespace FensaVel.UI
{
    public class Finder
    {
        /// <summary>
        /// All components of type T on the object and its descendants, inactive ones included.
        /// </summary>
        public static T[] GetCompsInChildren<T>(GameObject target) where T : Component
        {
            return target.GetComponentsInChildren<T>(true);
        }
    }
}
