/*
 * Treats the growth-fund activity as ended once every entry in
 * DevelopFundManager.AllDevelopFundInfo has been received; an empty collection also counts as
 * ended.
 */
using IxdeZo.Data;

namespace IxdeZo.Data
{
    public class DevelopFundActivityInfo : ActivityInfo
    {
        public DevelopFundActivityInfo() { }

        public override bool IsEnd
        {
            get {
                foreach (var p in Singleton<DevelopFundManager>.Instance.AllDevelopFundInfo)
                {
                    if (!p.Value.IsReceived)
                        return false;
                }
                return true;
            }
        }
    }
}
