using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// One friend on the friends list page: the player card, likability, and buttons to send the
    /// daily friend coin, receive the coin the friend sent, view the friend's info or delete them.
    /// </summary>
    public class FriendItemUI : PlayerInfoItem
    {
        UILabel label_likability;
        GameObject btn_send;
        GameObject btn_receive;
        GameObject btn_info;
        GameObject btn_delete;
        FriendInfo thisFriend;

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(btn_send).onClick = go => Singleton<FriendsManager>.Instance.SendFriendCoin(thisFriend);
            UIEventListener.Get(btn_receive).onClick = go => Singleton<FriendsManager>.Instance.ReceiveFriendCoin(thisFriend);
            UIEventListener.Get(btn_info).onClick = go => Singleton<FriendsManager>.Instance.ShowSimpleInfo(thisFriend);
            UIEventListener.Get(btn_delete).onClick = go => Singleton<FriendsManager>.Instance.DeleteFriend(new System.Collections.Generic.List<FriendInfo> { thisFriend });
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            label_likability = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_likability");
            btn_send = MMUIHelper.FindDeepChild(gameObject, "btn_send").gameObject;
            btn_receive = MMUIHelper.FindDeepChild(gameObject, "btn_receive").gameObject;
            btn_info = MMUIHelper.FindDeepChild(gameObject, "btn_info").gameObject;
            btn_delete = MMUIHelper.FindDeepChild(gameObject, "btn_delete").gameObject;
        }

        public void SetFriendInfo(FriendInfo friend)
        {
            thisFriend = friend;
            // The card takes the raw upgrade level, which is UpgradeLevel + RebornLevel.
            SetHeroInfo(new PvpSimpleInfo(friend.UUID, friend.Power, friend.Name, friend.HType, friend.CurLevel, 0,
                friend.CardType, friend.Privilege, friend.UpgradeLevel + friend.RebornLevel, 0, 0));
            label_likability.text = "好感度: " + friend.Likability;
            MMUIHelper.FindDeepChild<UILabel>(btn_send, "Label").text = friend.IsSendToday ? "已赠送" : "赠送";
            // The receive button shows only once the friend has sent a coin.
            btn_receive.SetActive(friend.ReceiveState != ReceiveState.NotAvailable);
            MMUIHelper.FindDeepChild<UILabel>(btn_receive, "Label").text = friend.ReceiveState == ReceiveState.Received ? "已领取" : "领取";
        }
    }
}
