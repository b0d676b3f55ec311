using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Icon of a currency reward (gold, diamond, honour, melten, guild gold) with its amount,
    /// e.g. "x500".
    /// </summary>
    public class CommonRewardItemUI : MonoBehaviour, IRewardSet
    {
        UISprite IconPic;
        UILabel label_num;

        CommonRewardData thisReward;

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
            IconPic = GetComponent<UISprite>();
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
        }

        public void SetThisRewardInfo(CommonRewardData reward)
        {
            thisReward = reward;
            RefreshUI();
        }

        void RefreshUI()
        {
            switch (thisReward.RewardType)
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
            label_num.text = "x" + thisReward.Value.ToString();
        }
    }
}
