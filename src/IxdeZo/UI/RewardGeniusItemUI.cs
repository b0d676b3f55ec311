using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Icon of a talent or talent-fragment reward: talent icon, quality frame, the fragment mark
    /// for fragments, and the count, e.g. "x5".
    /// </summary>
    public class RewardGeniusItemUI : MonoBehaviour, IRewardSet
    {
        UISprite IconPic;
        UISprite frame;
        GameObject fragTips;
        UILabel label_num;

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
            IconPic = GetComponent<UISprite>();
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            fragTips = MMUIHelper.FindDeepChild(gameObject, "fragTips").gameObject;
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
        }

        public void SetThisRewardInfo(CommonRewardData reward)
        {
            IconPic.spriteName = GeniusUIUtil.GetGeniusIconSprite(reward.Genius);
            frame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(reward.Genius);
            fragTips.SetActive(reward.RewardType == CommonRewardType.GeniusFrag);
            label_num.text = "x" + reward.Value.ToString();
        }
    }
}
