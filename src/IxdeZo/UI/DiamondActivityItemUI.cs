using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The diamond prize on the diamond plate: the diamond icon with the amount won, e.g. "x88".
    /// </summary>
    public class DiamondActivityItemUI : MonoBehaviour, IRewardSet
    {
        UISprite IconPic;
        UILabel label_num;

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
            IconPic.spriteName = "dj_zs";
            label_num.text = "x" + reward.Value.ToString();
        }
    }
}
