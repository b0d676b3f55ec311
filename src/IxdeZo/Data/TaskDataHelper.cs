using System.Reflection;

namespace IxdeZo.Data
{
    public class TaskDataHelper
    {
        /// <summary>
        /// Sets a task's value to the current value of the member that DataString names on the
        /// object that TaskDataType names (the statistics, the current hero or the arena).
        /// </summary>
        public static void SetRefreshTaskValue(BaseTaskInfo task)
        {
            if (string.IsNullOrEmpty(task.DataString))
            {
                return;
            }
            object source;
            switch (task.TaskDataType)
            {
                case DataSource.Hero:
                    source = User.Me.CurHero;
                    break;
                case DataSource.Pvp:
                    source = Singleton<PvpManager>.Instance;
                    break;
                default:
                    source = Singleton<GameStatisticsData>.Instance;
                    break;
            }
            object value;
            PropertyInfo property = source.GetType().GetProperty(task.DataString);
            if (property != null)
            {
                value = property.GetValue(source, null);
            }
            else
            {
                value = source.GetType().GetField(task.DataString).GetValue(source);
            }
            task.RefreshData((int)double.Parse(value.ToString()));
        }

        /// <summary>
        /// A task value for display: below ten thousand as it is, above in units of ten thousand.
        /// </summary>
        public static string TaskValueStringHelper(int value)
        {
            if (value < 10000)
            {
                return value.ToString();
            }
            return (value / 10000f).ToString("0.#") + "万";
        }
    }
}
