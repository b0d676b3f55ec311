using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// The diamond prize on the diamond plate: the diamond icon with the amount won, e.g. "x88".
    /// </summary>
    public class DiamondActivityItemUI : RewardIconUI
    {
        protected override void SetIcon(CommonRewardData reward)
        {
            IconPic.spriteName = "dj_zs";
        }
    }
}
