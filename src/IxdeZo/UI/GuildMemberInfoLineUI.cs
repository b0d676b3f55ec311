/*
 * One row in the guild member list. Awake finds the child widgets by name and hooks three clicks.
 * The friend button sends a friend request, a click on the row itself asks FriendsManager for a
 * simple info view, and the info button opens GuildMemberInfoPopup and then raises a "memberPopup"
 * event so that popup fills itself. InitMemberLine writes a GuildMemberInfo into the widgets and
 * keeps it in thisData for those handlers.
 */
using UnityEngine;

namespace IxdeZo.UI
{
    public class GuildMemberInfoLineUI : MonoBehaviour
    {
        UILabel name;
        UILabel lvl;
        UILabel author;
        UILabel heroType;
        UILabel heroPower;
        UILabel lastIn;
        UILabel bossDamage;
        GameObject btn_makeFriend;
        GameObject btn_info;
        GameObject vipK;
        UISprite heroIcon;
        UISprite heroLine;
        UILabel vipLabel;

        /// <summary>
        /// Set at the end of InitMemberLine. Every click handler reads HeroUUID from it, so the row
        /// must be initialised before it is clicked.
        /// </summary>
        public IxdeZo.Data.GuildMemberInfo thisData;

        void Awake ()
        {
            // Widgets must be found before the listeners are attached, because the button fields
            // are null until LoadContent sets them.
            LoadContent();

            UIEventListener.Get (btn_makeFriend).onClick = OnFriendButtonClick;
            UIEventListener.Get (btn_info).onClick = OnInfoButtonClick;
            UIEventListener.Get (gameObject).onClick = OnDetailInfoClick;
        }

        private  void LoadContent ()
        {
            name = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "label_name").gameObject.GetComponent<UILabel> ();
            lvl = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "label_level").gameObject.GetComponent<UILabel> ();
            author = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "label_author").gameObject.GetComponent<UILabel> ();
            heroType = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "label_heroType").gameObject.GetComponent<UILabel> ();
            heroPower = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "label_power").gameObject.GetComponent<UILabel> ();
            lastIn = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "label_lastIn").gameObject.GetComponent<UILabel> ();
            bossDamage = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "totalDMGlabel").gameObject.GetComponent<UILabel> ();

            btn_makeFriend = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "btn_friend").gameObject;
            btn_info = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "btn_info").gameObject;

            vipK = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "vip").gameObject;
            heroIcon = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "headIcon").gameObject.GetComponent<UISprite> ();
            heroLine = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "headLine").gameObject.GetComponent<UISprite> ();
            vipLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "viplabel").gameObject.GetComponent<UILabel> ();
        }


        public void InitMemberLine(IxdeZo.Data.GuildMemberInfo data)
        {
            name.text = data.UserHeroName;
            lvl.text = "Lv" + data.CurLevel.ToString();
            // The rank text carries inline colour tags of the form [RRGGBBAA]text[-], so each rank
            // shows in its own colour. Ranks other than these three leave the previous text in
            // place.
            switch (data.MemberAuthor) {
            case IxdeZo.Data.GuildAuthor.Leader:
                    author.text = "[F7C82DFF]会长[-]";
                break;
            case IxdeZo.Data.GuildAuthor.ViceLeader:
                    author.text = "[FF54FAFF]副会长[-]";
                break;
            case IxdeZo.Data.GuildAuthor.Member:
                    author.text = "[18EA06FF]成员[-]";
                break;
            }
 
            heroType.text = "职业: " + HeroUIUtil.GetHeroTypeDes( data.HeroType, data.UpgradeLevel );
            heroPower.text = "战力: "  + data.FightPower;
            lastIn.text = "上次在线： " + FensaVel.UI.TimeViewHelper.GetTimeString( data.OffLineTime );
            bossDamage.text = "本周首领伤害:" + data.GuildBossDamage.ToString();



            // Uses the same type-to-icon mapping as GuildMemberInfoPopupUI; other hero types keep
            // the previous icon.
            switch (data.HeroType)
            {
                case IxdeZo.Data.HeroType.Archer:
                    heroIcon.spriteName = "ding_2_3";
                    break;
                case IxdeZo.Data.HeroType.Warrior:
                    heroIcon.spriteName = "ding_2_2";
                    break;
                case IxdeZo.Data.HeroType.Mage:
                    heroIcon.spriteName = "ding_2_4";
                    break;
                case IxdeZo.Data.HeroType.Knight:
                    heroIcon.spriteName = "ding_2_1";
                    break;
            };

            // Hidden first so a reused row does not keep another member's VIP badge. It is shown
            // only for a privilege above zero; for example, 3 shows "VIP3".
            vipK.SetActive(false);
            if (data.Privilege > 0)
            {
                vipK.SetActive(true);
                vipLabel.text = "VIP" + data.Privilege.ToString();
            }

            btn_makeFriend.SetActive(true);
            // The player's own row, matched by hero UUID, has no friend button.
            if (data.HeroUUID == User.Me.CurHero.HeroUUID)
            {
                btn_makeFriend.SetActive(false);
            }

            btn_info.SetActive(true);
            // Plain members get no info button, so only leaders and vice leaders can open the
            // management popup from a row.
            if(IxdeZo.Data.GuildDataManager.Instance.MyCurrentGuildStatus.MyAuthor == IxdeZo.Data.GuildAuthor.Member){
                btn_info.SetActive(false);
            }

            heroLine.spriteName = HeroUIUtil.GetHeadFrameSpriteName(data.UpgradeLevel);

            thisData = data;
        }




        private void OnFriendButtonClick( GameObject btn ){
            IxdeZo.Data.FriendInfo UUID = new IxdeZo.Data.FriendInfo();
            UUID.UUID = thisData.HeroUUID;

            IxdeZo.Data.FriendsManager.Instance.SendFriendRequest(UUID);
        }
        private void OnDetailInfoClick( GameObject btn ){
            IxdeZo.Data.FriendInfo UUID = new IxdeZo.Data.FriendInfo();
            UUID.UUID = thisData.HeroUUID;

            IxdeZo.Data.FriendsManager.Instance.ShowSimpleInfo(UUID);
        }
        private void OnInfoButtonClick( GameObject btn ){
            // The window is opened before the event is raised, because GuildMemberInfoPopupUI
            // ignores events while its object is inactive. The 1 passed as the old value is not
            // read by that listener.
            FensaVel.UI.MMUIManager.Instance.OpenWindow ("GuildMemberInfoPopup");
            IxdeZo.Data.UserDataEventManager.Instance.OnValueChange (1, thisData, "memberPopup");
            return;
        }

    }

}
