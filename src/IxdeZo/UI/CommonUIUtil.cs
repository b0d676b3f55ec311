using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// Display strings and sprite names shared by several windows.
    /// </summary>
    public class CommonUIUtil
    {
        /// <summary>
        /// Sprite of a district's state light: green while open, grey when closed.
        /// </summary>
        public static string GetDistrictStateSN(DistrictState state)
        {
            if (state == DistrictState.Close)
            {
                return "state_close";
            }
            return "state_open";
        }

        public static string GetDistrictStateDes(DistrictState state)
        {
            if (state == DistrictState.Close)
            {
                return "维护";
            }
            return "畅通";
        }
    }
}
