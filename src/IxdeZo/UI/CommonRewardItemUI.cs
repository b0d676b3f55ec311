/*
 * Picks the icon sprite of a currency reward from its reward type, filling the SetIcon step that
 * RewardIconUI leaves to its subclasses.
 */
using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// Icon of a currency reward (gold, diamond, honour, melten, guild gold) with its amount,
    /// e.g. "x500".
    /// </summary>
    public class CommonRewardItemUI : RewardIconUI
    {
        protected override void SetIcon(CommonRewardData reward)
        {
            // Only five currency types have a sprite here. For any other type the switch sets
            // nothing, and the icon keeps whatever sprite it already had.
            switch (reward.RewardType)
            {
                case CommonRewardType.Diamond:
                    IconPic.spriteName = "dj_zs";
                    break;
                case CommonRewardType.Gold:
                    IconPic.spriteName = "dj_jb";
                    break;
                case CommonRewardType.Honour:
                    IconPic.spriteName = "dj_ry";
                    break;
                case CommonRewardType.GuildGold:
                    IconPic.spriteName = "dj_ghb";
                    break;
                case CommonRewardType.Melten:
                    IconPic.spriteName = "dj_rlz";
                    break;
            }
        }
    }
}
