/*
 * Serializable shapes for one achievement level row and for its saved progress, plus a keyed
 * integer store that reads missing keys as 0.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    [Serializable]
    public class AchievementTaskData
    {
        public int ID;
        public int Para2;
        public string TaskName;
        public string TaskDescribe;
        public int TargetValue;
        /// <summary>
        /// AchievementTaskInfo parses this string and the other type-name fields into enums by
        /// name, so each must match an enum member exactly.
        /// </summary>
        public string RewardType;
        public int RewardID;
        public int RewardNum;
        public int Level;
        public string TaskDataType;
        public string DataString;
        public string DataGetType;
        public string TaskTypeKey;
    }

    [Serializable]
    public class AchievementTaskSaveData
    {
        public int ID;
        public int CurrentLevel;
        public bool IsReceved;
    }

    /// <summary>
    /// ValueDic is not created here, so it must be assigned before the indexer is used.
    /// </summary>
    public class MultiTaskData
    {
        public Dictionary<int, int> ValueDic;

        /// <summary>
        /// Setting adds or overwrites the key; reading a missing key returns 0 without adding it.
        /// </summary>
        public int this[int key]
        {
            set
            {
                if (ValueDic.ContainsKey(key))
                {
                    ValueDic[key] = value;
                }
                else
                {
                    ValueDic.Add(key, value);
                }
            }
            get
            {
                if (ValueDic.ContainsKey(key))
                {
                    return ValueDic[key];
                }
                return 0;
            }
        }
    }
}
