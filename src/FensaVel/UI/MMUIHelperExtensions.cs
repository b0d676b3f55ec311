using UnityEngine;

namespace FensaVel.UI
{
    /// <summary>
    /// The MMUIHelper searches and clean-up called as extension methods on the object itself.
    /// </summary>
    public static class MMUIHelperExtensions
    {
        public static Transform FindDeepChild(this GameObject target, string childName)
        {
            return MMUIHelper.FindDeepChild(target, childName);
        }

        public static T FindDeepChild<T>(this GameObject target, string childName) where T : Component
        {
            return MMUIHelper.FindDeepChild<T>(target, childName);
        }

        public static void DestroyAllChildren(this Transform root)
        {
            MMUIHelper.DestroyAllChildren(root);
        }
    }
}
