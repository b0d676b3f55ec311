/*
 * Describes one timed activity: its time window, display and button names, discount, version and a
 * reset callback. IsInTime checks the window against the server clock, and ResetData runs whatever
 * callback the owner attached.
 */
using System;

namespace IxdeZo.Data
{
    public class ActivityInfo
    {
        public DateTime BeginDate;

        public DateTime EndDate;

        public string ActivityName;

        public string ActivityKey;

        public string ButtonName;

        public float DiscountValue;

        public Action ResetDataCallBack;

        public virtual int ActivityVersion { get; set; }

        public virtual bool IsEnd { get; set; }

        public virtual bool IsInTime
        {
            get
            {
                // A BeginDate on or before 1 January 1000 counts as always in time. This includes
                // default(DateTime), which the parameterless constructor leaves in place.
                if (BeginDate <= new DateTime(1000, 1, 1))
                    return true;

                return BeginDate < MonoSingleton<ServerManager>.Instance.CurrentServerTime && EndDate > MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            }
        }

        public ActivityInfo() { }

        public ActivityInfo(SingleActivity activity)
        {
            // Both bounds are set to 05:00, and the end moves one day past the given EndDate. For
            // example, server dates of the 3rd to the 9th give a window from the 3rd at 05:00 to
            // the 10th at 05:00.
            var beginDate = new DateTime(activity.BeginDate.Year, activity.BeginDate.Month, activity.BeginDate.Day, 5, 0, 0);
            var realEndDate = activity.EndDate.AddDays(1);
            var endDate = new DateTime(realEndDate.Year, realEndDate.Month, realEndDate.Day, 5, 0, 0);
            BeginDate = beginDate;
            EndDate = endDate;
            ActivityName = activity.ActivityName;
            ActivityVersion = activity.ActivityVersion;
            ButtonName = activity.ButtonName;
            DiscountValue = activity.DiscountValue;
        }

        public virtual void ResetData()
        {
            if (ResetDataCallBack != null)
                ResetDataCallBack();
        }
    }
}
