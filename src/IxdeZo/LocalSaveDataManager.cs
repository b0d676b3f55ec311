using System;
using System.Collections.Generic;
using UnityEngine;
using FensaVel;
using FensaVel.Helper;

namespace IxdeZo
{
    /// <summary>
    /// Saves and loads player data through PlayerPrefs. It also stores its own list of keys under
    /// "_LocalDataConfig".
    /// </summary>
    public class LocalSaveDataManager : SerializeSingleton<LocalSaveDataManager>, ISerializeKey
    {
        public List<string> DataKeyList = new List<string>();

        public string key
        {
            get { return "_LocalDataConfig"; }
        }

        public int DataVersion { get; set; }

        public string GameVersion
        {
            get { return "1.0"; }
        }

        public string BaseKey
        {
            // Needs a selected hero; User.Me.CurHero must be set before any hero-scoped call.
            get { return User.Me.CurHero.BaseKey; }
        }

        #region 角色数据的存储与获取
        /// <summary>
        /// 存储角色数据
        /// </summary>
        /// <param name="dataKey"></param>
        /// <param name="value"></param>
        public void SaveHeroData(string dataKey, object value)
        {
            // Hero data is stored under the hero's BaseKey plus dataKey, so each hero on the
            // device keeps its own copy.
            SaveData(BaseKey + dataKey, value);
        }

        /// <summary>
        /// 获得角色数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public T LoadHeroData<T>(string key) where T : class
        {
            return LoadData<T>(BaseKey + key);
        }

        public List<T> LoadHeroDataList<T>(string key) where T : class
        {
            return LoadDataList<T>(BaseKey + key);
        }
        #endregion

        #region 数据存储与校验
        /// <summary>
        /// 存储数据
        /// </summary>
        /// <param name="dataKey"></param>
        /// <param name="value"></param>
        public void SaveData(string dataKey, object value)
        {
            // Records each key once, so all saved entries can be listed later.
            if (!DataKeyList.Contains(dataKey))
            {
                DataKeyList.Add(dataKey);
            }
            MonoSingleton<DBHelper>.Instance.SavePlayerPrefs(dataKey, value);
            // Each save increments the version and rewrites this config, so two PlayerPrefs writes
            // happen per SaveData call.
            DataVersion++;
            MonoSingleton<DBHelper>.Instance.SavePlayerPrefs(key, this);
        }

        /// <summary>
        /// 存储字符串
        /// </summary>
        /// <param name="dataKey"></param>
        /// <param name="value"></param>
        public void SaveString(string dataKey, string value)
        {
            // These typed helpers add the hero's BaseKey but do not enter the key into DataKeyList
            // or change DataVersion.
            PlayerPrefs.SetString(BaseKey + dataKey, value);
        }

        /// <summary>
        /// 存储Float数据
        /// </summary>
        /// <param name="dataKey"></param>
        /// <param name="value"></param>
        public void SaveFloat(string dataKey, float value)
        {
            PlayerPrefs.SetFloat(BaseKey + dataKey, value);
        }

        /// <summary>
        /// 存储bool类型
        /// </summary>
        /// <param name="dataKey"></param>
        /// <param name="value"></param>
        public void SaveBool(string dataKey, bool value)
        {
            PlayerPrefsX.SetBool(BaseKey + dataKey, value);
        }

        /// <summary>
        /// 读取字符串
        /// </summary>
        /// <param name="dataKey"></param>
        /// <returns></returns>
        public string LoadString(string dataKey)
        {
            return PlayerPrefs.GetString(BaseKey + dataKey);
        }

        /// <summary>
        /// 读取Float类型
        /// </summary>
        /// <param name="dataKey"></param>
        /// <returns></returns>
        public float LoadFloat(string dataKey)
        {
            return PlayerPrefs.GetFloat(BaseKey + dataKey);
        }

        /// <summary>
        /// 读取Bool类型
        /// </summary>
        /// <param name="dataKey"></param>
        /// <returns></returns>
        public bool LoadBool(string dataKey)
        {
            return PlayerPrefsX.GetBool(BaseKey + dataKey);
        }

        /// <summary>
        /// 存储DateTime类型
        /// </summary>
        /// <param name="dataKey"></param>
        public void SaveDateTime(string dataKey, DateTime value)
        {
            PlayerPrefsX.SetDateTime(BaseKey + dataKey, value);
        }

        /// <summary>
        /// 读取DateTime类型
        /// </summary>
        /// <param name="dataKey"></param>
        /// <returns></returns>
        public DateTime LoadDateTime(string dataKey)
        {
            return PlayerPrefsX.GetDateTime(BaseKey + dataKey);
        }

        /// <summary>
        /// 动态数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public T LoadData<T>(string key) where T : class
        {
            // The key is used as given with no hero prefix; use LoadHeroData for per-hero values.
            return MonoSingleton<DBHelper>.Instance.LoadPlayerPref<T>(key);
        }

        /// <summary>
        /// 动态数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<T> LoadDataList<T>(string key) where T : class
        {
            return MonoSingleton<DBHelper>.Instance.LoadPlayerPrefs<T>(key);
        }
        #endregion
    }
}
