/*
 * Caches its child widgets in Awake, so SetThisFriendInfo must only be called after Awake has run.
 * It fills the card from one FriendInfo: HeroNameUI renders the name line, and HeroUIUtil supplies
 * the class text, head icon and frame sprite names.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// A team member's card on the team popup, for the player and the chosen teammate alike:
    /// head, name line, class and fight power.
    /// </summary>
    public class MyTeamItemUI : MonoBehaviour
    {
        GameObject HeroName;
        UILabel label_heroType;
        UILabel label_power;
        UISprite headIcon;
        UISprite headFrame;

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
            HeroName = MMUIHelper.FindDeepChild(gameObject, "HeroName").gameObject;
            label_heroType = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_heroType");
            label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
            headIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headIcon");
            headFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headFrame");
        }

        public void SetThisFriendInfo(FriendInfo friend)
        {
            // HeroName is kept as a GameObject, and its HeroNameUI is fetched on every call.
            HeroName.GetComponent<HeroNameUI>().RefreshName(friend.Name, friend.RebornLevel, friend.CardType, friend.CurLevel);
            label_heroType.text = HeroUIUtil.GetHeroTypeDes(friend.HType, friend.UpgradeLevel);
            // The power line joins the localized "heroPower" text, ": " and the number, e.g.
            // "<heroPower text>: 12345".
            label_power.text = MMUIHelper.BuildString((string)Localization.Get("heroPower"), ": ", friend.Power);
            headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(friend.HType);
            headFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(friend.FrameId);
        }
    }
}
