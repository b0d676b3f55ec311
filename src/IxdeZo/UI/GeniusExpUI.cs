using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// A talent's fragment bar: fragments held against those the next level needs, in the same
    /// sprites as the talent book's bar.
    /// </summary>
    public class GeniusExpUI : MonoBehaviour
    {
        UISprite curExp;
        UILabel detail;

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
            curExp = MMUIHelper.FindDeepChild<UISprite>(gameObject, "curExp");
            detail = MMUIHelper.FindDeepChild<UILabel>(gameObject, "detail");
        }

        public void SetGeniusInfo(GeniusInfo genius)
        {
            // At max level no more fragments are needed (unlockNextLevelHonour is -1), so the bar
            // is shown full.
            if (genius.ReachMaxLevel)
            {
                curExp.spriteName = "tianfutujian_tiao_3";
                curExp.fillAmount = 1;
                detail.text = "MAX";
                return;
            }
            int fragNum = User.Me.CurHero.GeniusFragList[genius.Id];
            // Enough fragments for the next level shows the bar full in the ready sprite, while
            // the text still shows the real count, e.g. "12/10".
            if (genius.IsLevelUpAvailable)
            {
                curExp.spriteName = "tianfutujian_tiao_3";
                curExp.fillAmount = 1;
            }
            else
            {
                curExp.spriteName = "tianfutujian_tiao_2";
                curExp.fillAmount = fragNum * 1f / genius.unlockNextLevelHonour;
            }
            detail.text = fragNum + "/" + genius.unlockNextLevelHonour;
        }
    }
}
