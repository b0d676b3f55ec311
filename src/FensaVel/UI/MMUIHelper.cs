/*
 * Static, stateless utilities that the UI code shares for argument tables, string formatting,
 * number display and hierarchy work. The hierarchy helpers recurse through descendants, so their
 * cost grows with the size of the tree.
 */
using UnityEngine;
using System.Collections;
using XLua;
using System.Text;

namespace FensaVel.UI
{
    [LuaCallCSharp(GenFlag.No)]
    public class MMUIHelper
    {
        /// <summary>
        /// 获取Hashtable的辅助方法
        /// </summary>
        /// <param name="args">key-value对</param>
        /// <returns></returns>
        public static Hashtable Hash(params object[] args)
        {
            // Arguments alternate key, value. An odd count logs an error and returns null, and a
            // repeated key throws from Hashtable.Add.
            Hashtable hashtable = new Hashtable(args.Length / 2);
            if (args.Length % 2 != 0)
            {
                Debug.LogError("Error: Hash requires an even number of arguments!");
                return null;
            }
            else
            {
                for (int i = 0; i < args.Length - 1; i += 2)
                    hashtable.Add(args[i], args[i + 1]);
            }

            return hashtable;
        }

        public static string RGB2Hex(Color color)
        {
            // Channels are truncated, not rounded: (1, 0.5, 0) gives 255, 127, 0, so "ff7f00".
            return string.Format("{0:x2}{1:x2}{2:x2}", (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));
        }

        public static string RGB2Hex(int r, int g, int b)
        {
            return string.Format("{0:x2}{1:x2}{2:x2}", r, g, b);
        }

        public static string BuildString(params object[] strList)
        {
            var builder = new StringBuilder();
            for (int i = 0; i < strList.Length; i++)
            {
                builder.Append(strList[i].ToString());
            }

            return builder.ToString();
        }

        public static void SetLayer(GameObject obj, string layerName)
        {
            int layID = LayerMask.NameToLayer(layerName);
            SetLayer(obj, layID);
        }

        /// <summary>
        /// This recurses, so obj and every descendant get the layer.
        /// </summary>
        public static void SetLayer(GameObject obj, int layId)
        {
            obj.layer = layId;
            for (int i = 0; i < obj.transform.childCount; ++i)
            {
                SetLayer(obj.transform.GetChild(i).gameObject, layId);
            }
        }

        public static Transform FindDeepChild(GameObject _target, string _childName)
        {
            Transform _result = null;
            // Transform.Find checks direct children first. Only if that fails does the search
            // recurse into each child in order, returning the first depth-first match, or null
            // when there is none.
            _result = _target.transform.Find(_childName);
            if (_result == null)
            {
                foreach (Transform _child in _target.transform)
                {
                    _result = FindDeepChild(_child.gameObject, _childName);
                    if (_result != null)
                    {
                        return _result;
                    }
                }
            }
            return _result;
        }

        /// <summary>
        /// This performs the same lookup as FindDeepChild: direct children first, then
        /// FindDeepChild on each child.
        /// </summary>
        public static Transform GetChild(GameObject _target, string _childName)
        {
            Transform _result = null;
            _result = _target.transform.Find(_childName);
            if (_result == null)
            {
                foreach (Transform _child in _target.transform)
                {
                    _result = FindDeepChild(_child.gameObject, _childName);
                    if (_result != null)
                    {
                        return _result;
                    }
                }
            }
            return _result;
        }

        public static T FindDeepChild<T>(GameObject _target, string _childName) where T : Component
        {
            Transform child = FindDeepChild(_target, _childName);
            if (child != null)
            {
                // Returns null if the named child is missing or has no T.
                return child.gameObject.GetComponent<T>();
            }

            return null;
        }

        public static void AddChildToTarget(Transform target, Transform child)
        {
            // The child gets an identity local transform and takes the target's layer throughout
            // its own hierarchy.
            child.parent = target;
            child.localScale = Vector3.one;
            child.localPosition = Vector3.zero;
            child.localEulerAngles = Vector3.zero;

            SetLayer(child.gameObject, target.gameObject.layer);


        }

        public static void DestroyAllChildren(Transform root)
        {
            for (int i = 0; i < root.childCount; ++i)
            {
                // Destroy is deferred until later in the frame, so childCount does not shrink
                // during the loop and every child is visited.
                GameObject.Destroy(root.GetChild(i).gameObject);
            }
        }

        public static string GetSNDisplay(float value)
        {
            // Values up to 10,000,000 print as whole numbers. Values up to 10,000,000,000 print in
            // millions with two decimals, so 12,345,678 gives "12.35M". Anything larger prints in
            // billions, so 20,000,000,000 gives "20.00B".
            if (value <= 10000000)
                return value.ToString("0");
            else if (value <= 10000000000)
                return (value / 1000000).ToString("0.00") + "M";
            return (value / 1000000000).ToString("0.00") + "B";
        }
    }
}
