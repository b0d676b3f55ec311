using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Row building shared by the friends window pages: each row is a copy of the page's item
    /// prefab, named after the player it shows.
    /// </summary>
    public static class FriendPageHelper
    {
        public static T AddItem<T>(GameObject prefab, Transform list, string name) where T : Component
        {
            GameObject item = (GameObject)Object.Instantiate(prefab);
            item.name = name;
            item.transform.SetParent(list);
            item.transform.localScale = Vector3.one;
            return item.GetComponent<T>();
        }
    }
}
