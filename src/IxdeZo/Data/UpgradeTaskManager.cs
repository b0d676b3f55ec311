/*
 * A serializable row holds one upgrade task's settings, with its type fields as text, and
 * UpgradeTaskInfo converts the row into a task whose value is refreshed through TaskDataHelper.
 */
using System;
using LitJson;
using UnityEngine;



namespace IxdeZo.Data
{
    [Serializable]
    public class UpgradeTaskData
    {
        public int Level;

        public int ID;

        public int Para2;

        public string TaskDataType;

        public int TargetValue;

        public string TaskName;

        public string DataString;

        public string DataGetType;

        public string TaskJumpKey;

        public string TaskTypeKey;
    }

    public class UpgradeTaskInfo : BaseTaskInfo
    {
        public int Level;

        public UpgradeTaskInfo(UpgradeTaskData data)
        {
            Level = data.Level;
            ID = data.ID;
            Para2 = data.Para2;
            // Enum.Parse is case-sensitive here and throws ArgumentException when the text names
            // no member, so the data must use the exact enum names.
            TaskTypeKey = (TaskType) Enum.Parse(typeof (TaskType), data.TaskTypeKey);
            TaskDataType = (DataSource) Enum.Parse(typeof (DataSource), data.TaskDataType);
            TargetValue = data.TargetValue;
            TaskName = data.TaskName;
            DataString = data.DataString;
            TheDataGetType = (DataGetType)Enum.Parse(typeof(DataGetType), data.DataGetType);
            TaskJumpKey = data.TaskJumpKey;
            GetdataKeystring(data.DataString);
        }

        public override bool IsReceived
        {
            // Completing a task counts as receiving it; there is no separate claim step.
            get { return IsCompleted; }
        }

        public override void GetData(object value = null, string key = "")
        {
            // Ignores both arguments and lets the helper refresh this task's value.
            TaskDataHelper.SetRefreshTaskValue(this);
        }
        
    }
}
