/*
 * Holds the shared state of one task: a progress counter (CurrentValue) measured against
 * TargetValue, a received flag, a reward list, and the data keys whose changes feed progress. A
 * change event reaches GetData with a key. If that key is in dataKeyArray, TheDataGetType decides
 * whether progress goes up by one, grows by the event value, or is replaced by it, and the
 * manager's NewFinishTask flag is raised so the manager saves. FinishTask grants every reward and
 * marks the task received. ThisTaskCompleteType folds the two flags into one state for display and
 * sorting. GetdataKeystring must fill dataKeyArray before GetData can match any key.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    public class BaseTaskInfo
    {
        /// <summary>
        /// Default label returned by TaskSource unless a subclass overrides it; FinishTask prefixes
        /// it into the text passed to RewardFigureOut.
        /// </summary>
        protected string taskSource = "普通任务";

        /// <summary>
        /// Set by FinishTask, or by subclasses from save data; once true, ThisTaskCompleteType
        /// reports Received whatever the progress.
        /// </summary>
        protected bool isReceived;

        /// <summary>
        /// Keys this task reacts to, filled by GetdataKeystring; public because the manager reads
        /// it to build its key sets and to filter tasks before dispatching.
        /// </summary>
        public List<string> dataKeyArray = new List<string>();

        public int ID
        {
            get;
            protected set;
        }

        public virtual String TaskSource
        {
            get
            {
                return taskSource;
            }
        }

        public virtual List<CommonRewardData> RewardList
        {
            get;
            protected set;
        }

        public virtual ObscuredInt TargetValue
        {
            get;
            protected set;
        }

        /// <summary>
        /// For example, CurrentValue 3 with TargetValue 5 gives false, while 5 or an overshoot to 7
        /// gives true.
        /// </summary>
        public virtual bool IsCompleted
        {
            get
            {
                return CurrentValue >= TargetValue;
            }
        }

        public virtual bool IsReceived
        {
            get
            {
                return isReceived;
            }
        }

        public virtual string TaskName
        {
            get;
            protected set;
        }

        public virtual string TaskDescribe
        {
            get;
            protected set;
        }

        public virtual string TaskIconString
        {
            get;
            protected set;
        }

        public virtual string TaskJumpKey
        {
            get;
            protected set;
        }

        public virtual TaskType TaskTypeKey
        {
            get;
            protected set;
        }

        public virtual ObscuredInt Para2
        {
            get;
            protected set;
        }

        /// <summary>
        /// Received takes priority over progress: a claimed task with CurrentValue 2 and
        /// TargetValue 5 still reports Received, and an unclaimed task at 5 of 5 reports Complete.
        /// </summary>
        public TaskCompleteType ThisTaskCompleteType
        {
            get
            {
                if (IsReceived)
                {
                    return TaskCompleteType.Received;
                }
                else if (!IsReceived && IsCompleted)
                {
                    return TaskCompleteType.Complete;
                }
                else
                {
                    return TaskCompleteType.Uncomplete;
                }
            }
        }

        public ObscuredInt CurrentValue
        {
            get;
            protected set;
        }

        public DataSource TaskDataType;
        public string DataString;
        public DataGetType TheDataGetType;

        /// <summary>
        /// Used by DataGetType.AddTimes: each matching event counts once, and the event's value is
        /// ignored.
        /// </summary>
        public virtual void RefreshData()
        {
            CurrentValue++;
        }

        /// <summary>
        /// Used by DataGetType.RefreshValue: progress is replaced, so it can also go down.
        /// </summary>
        public virtual void RefreshData(int value)
        {
            CurrentValue = value;
        }

        /// <summary>
        /// The caller decides whether the task may be claimed. This method grants each reward in
        /// RewardList, marks the task received, then reports and shows the whole list.
        /// </summary>
        public virtual void FinishTask()
        {
            foreach (CommonRewardData rd in RewardList)
            {
                RewardHelper.GetReward(rd);
            }
            isReceived = true;
            RewardHelper.RewardFigureOut("完成" + TaskSource, RewardList);
            RewardHelper.ShowCommonRewardPopup(RewardList);
        }

        /// <summary>
        /// Early returns: an empty key or a null DataString leaves progress untouched and does not
        /// raise NewFinishTask.
        /// </summary>
        public virtual void GetData(object value, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            if (DataString == null)
            {
                return;
            }

            // Example: with dataKeyArray ["a","b"] and AddValue, an event ("a", 3) moves
            // CurrentValue from 4 to 7, while key "c" changes nothing.
            if (dataKeyArray.Contains(key))
            {
                switch (TheDataGetType)
                {
                    case DataGetType.AddTimes:
                        RefreshData();
                        break;
                    case DataGetType.AddValue:
                        // The value must be a boxed int, because unboxing any other type throws
                        // InvalidCastException; the same applies to RefreshValue below.
                        CurrentValue += (int)value;
                        break;
                    case DataGetType.RefreshValue:
                        RefreshData((int)value);
                        break;
                    default:
                        break;
                }

                // Raised only when the key matched; EDTaskManager reads the flag after dispatching
                // an event, then clears it and saves.
                EDTaskManager.Instance.NewFinishTask = true;
            }
            else
            {
                return;
            }
        }

        public virtual void GetdataKeystring(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // Clearing first means a second call replaces the keys instead of appending to them.
            dataKeyArray.Clear();

            // Splits on commas only, without trimming: "a,b" gives "a" and "b", "a, b" gives "a"
            // and " b", and "a,,b" adds an empty key.
            string[] stringArray = key.Split(",".ToCharArray());
            for (int i = 0; i < stringArray.Length; i++)
            {
                dataKeyArray.Add(stringArray[i]);
            }
        }

        /// <summary>
        /// Empty hooks that subclasses may override; nothing here calls them.
        /// </summary>
        public virtual void SaveTaskData() { }

        public virtual void LoadTaskData() { }
    }
}
