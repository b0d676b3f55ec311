using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// A searched or recommended player on the add-friend page. Apply opens FriendApplyPopup with
    /// the player's card, from which the request is sent; a player already applied to shows so.
    /// </summary>
    public class RecomFriendItemUI : PlayerInfoItem
    {
        GameObject btn_addFriend;
        GameObject applied;
        FriendInfo thisFriend;

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(btn_addFriend).onClick = go =>
                Singleton<MMUIManager>.Instance.OpenWindow("FriendApplyPopup", MMUIHelper.Hash("friend", thisFriend));
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            btn_addFriend = MMUIHelper.FindDeepChild(gameObject, "btn_addFriend").gameObject;
            applied = MMUIHelper.FindDeepChild(gameObject, "applied").gameObject;
        }

        public void SetFriendInfo(FriendInfo friend)
        {
            thisFriend = friend;
            // The card takes the raw upgrade level, which is UpgradeLevel + RebornLevel.
            SetHeroInfo(new PvpSimpleInfo(friend.UUID, friend.Power, friend.Name, friend.HType, friend.CurLevel, 0,
                friend.CardType, friend.Privilege, friend.UpgradeLevel + friend.RebornLevel, 0, 0));
            btn_addFriend.SetActive(!friend.IsApply);
            applied.SetActive(friend.IsApply);
        }
    }
}
