using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace FensaVel.Helper
{
    /// <summary>
    /// Keeps objects in PlayerPrefs as JSON text, and writes int lists as comma-separated text for
    /// the server saves.
    /// </summary>
    public class DBHelper : MonoSingleton<DBHelper>
    {
        public void SavePlayerPrefs(string key, object value)
        {
            PlayerPrefs.SetString(key, JsonMapper.ToJson(value));
        }

        /// <summary>
        /// Returns null when nothing is stored under the key.
        /// </summary>
        public T LoadPlayerPref<T>(string key) where T : class
        {
            string json = PlayerPrefs.GetString(key);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return JsonMapper.ToObject<T>(json);
        }

        /// <summary>
        /// Returns null when nothing is stored under the key.
        /// </summary>
        public List<T> LoadPlayerPrefs<T>(string key) where T : class
        {
            string json = PlayerPrefs.GetString(key);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return JsonMapper.ToObject<List<T>>(json);
        }

        public static List<int> GetIntListFromString(string value)
        {
            List<int> list = new List<int>();
            foreach (string item in value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                list.Add(int.Parse(item));
            }
            return list;
        }

        public static string GetStringFromIntList(List<int> list)
        {
            return string.Join(",", list);
        }
    }
}
