using System;
using IxdeZo;

namespace FensaVel.UI
{
    public class TimeViewHelper
    {
        /// <summary>
        /// How long ago the time was, by the server clock, in whole minutes, hours or days.
        /// </summary>
        public static string GetTimeString(DateTime time)
        {
            TimeSpan span = MonoSingleton<ServerManager>.Instance.CurrentServerTime - time;
            if (span.TotalHours < 1)
            {
                return (int)span.TotalMinutes + "分钟前";
            }
            if (span.TotalDays < 1)
            {
                return (int)span.TotalHours + "小时前";
            }
            return (int)span.TotalDays + "天前";
        }
    }
}
