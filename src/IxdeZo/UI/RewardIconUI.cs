using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// A reward icon: the sprite on this object, chosen by each kind of icon in SetIcon, and the
    /// amount on the "label_num" child, e.g. "x500".
    /// </summary>
    public abstract class RewardIconUI : MonoBehaviour, IRewardSet
    {
        protected UISprite IconPic;
        UILabel label_num;

        protected virtual void Awake()
        {
            IconPic = GetComponent<UISprite>();
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
        }

        public void SetThisRewardInfo(CommonRewardData reward)
        {
            SetIcon(reward);
            label_num.text = "x" + reward.Value.ToString();
        }

        protected abstract void SetIcon(CommonRewardData reward);
    }
}
