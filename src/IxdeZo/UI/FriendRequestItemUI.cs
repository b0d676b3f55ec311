using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// One request on the friend apply page: the requester's card with accept and ignore buttons.
    /// </summary>
    public class FriendRequestItemUI : PlayerInfoItem
    {
        GameObject btn_pass;
        GameObject btn_ignore;
        FriendRequestInfo thisRequest;

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(btn_pass).onClick = go => Singleton<FriendsManager>.Instance.PassFriendRequest(thisRequest);
            UIEventListener.Get(btn_ignore).onClick = go => Singleton<FriendsManager>.Instance.IgnoreFriendRequest(thisRequest);
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            btn_pass = MMUIHelper.FindDeepChild(gameObject, "btn_pass").gameObject;
            btn_ignore = MMUIHelper.FindDeepChild(gameObject, "btn_ignore").gameObject;
        }

        public void SetRequestInfo(FriendRequestInfo request)
        {
            thisRequest = request;
            // The card takes the raw upgrade level, which is UpgradeLevel + RebornLevel.
            SetHeroInfo(new PvpSimpleInfo(request.UUID, request.Power, request.Name, request.HType, request.CurLevel, 0,
                request.CardType, request.Privilege, request.UpgradeLevel + request.RebornLevel, 0, 0));
        }
    }
}
