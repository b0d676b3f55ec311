/*
 * Popup for sending a friend request. It shows the candidate passed under the friend key as a
 * player card, and its apply button sends the request through FriendsManager and then closes the
 * window. The close button closes it without sending.
 */
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class FriendApplyPopup : MMUIBaseWindow  
	{
        private PlayerInfoItem playerInfo;
        private GameObject btn_close;
        private GameObject btn_apply;
        private FriendInfo thisFriend;

        public override void LoadContent()
        {
            playerInfo = MMUIHelper.FindDeepChild<PlayerInfoItem>(gameObject, "playerInfo");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_apply = MMUIHelper.FindDeepChild(gameObject, "btn_apply").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            UIEventListener.Get(btn_apply).onClick = Apply;
            UIEventListener.Get(btn_close).onClick = ClosePage; 
        }

        public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            // Without the key, the friend from a previous open is reused, so thisFriend must
            // already be set before the card is built.
            if (hash.Contains("friend"))
            {
                this.thisFriend = hash["friend"] as FriendInfo;
            }

            // The friend data is repacked into a PvpSimpleInfo, the type the player card takes,
            // with zeros filling the remaining numeric fields.
            PvpSimpleInfo thispvpInfo = new PvpSimpleInfo(thisFriend.UUID, thisFriend.Power,
                    thisFriend.Name, thisFriend.HType, thisFriend.CurLevel, 0, thisFriend.CardType, 
                    thisFriend.Privilege, thisFriend.UpgradeLevel,0,0);
            playerInfo.SetHeroInfo(thispvpInfo, string.Empty);
        }

        public void ClosePage(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("FriendApplyPopup");
        }

        public void Apply(GameObject btn)
        {
            Singleton<FriendsManager>.Instance.SendFriendRequest(thisFriend);
            Singleton<MMUIManager>.Instance.CloseWindow("FriendApplyPopup");
        }
    }
}
