/*
 * RefreshUI rebuilds one row per friend in FriendsManager.FriendsList, then fills the count label
 * and the two daily remaining-coin labels from DailyDataManager.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Friends window page listing the friends, with the friend count and today's remaining
    /// friend-coin sends and receives.
    /// </summary>
    public class FriendListPageUI : BaseSecondPage
    {
        [SerializeField]
        GameObject friendItemPrefab;
        Transform friendList;
        UILabel label_friendNum;
        UILabel label_sendTime;
        UILabel label_receiveTime;

        void Awake()
        {
            friendList = MMUIHelper.FindDeepChild(gameObject, "friendList");
            label_friendNum = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_friendNum");
            label_sendTime = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_sendTime");
            label_receiveTime = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_receiveTime");
        }

        public override void RefreshUI()
        {
            // The list is emptied first so that a deleted friend's row does not remain.
            MMUIHelper.DestroyAllChildren(friendList);
            foreach (FriendInfo friend in Singleton<FriendsManager>.Instance.FriendsList)
            {
                FriendPageHelper.AddItem<FriendItemUI>(friendItemPrefab, friendList, friend.Name).SetFriendInfo(friend);
            }
            // Only the count comes from data; "/100" is fixed text, so 37 friends read "37/100".
            label_friendNum.text = Singleton<FriendsManager>.Instance.FriendsList.Count + "/100";
            // The remaining count is cast to int before it is put into the label.
            label_sendTime.text = "今日可赠送: " + (int)Singleton<DailyDataManager>.Instance.LeftFriCoinSendTime;
            label_receiveTime.text = "今日可领取: " + (int)Singleton<DailyDataManager>.Instance.LeftFriCoinReceiveTime;
        }
    }
}
