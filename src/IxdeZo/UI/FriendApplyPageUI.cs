/*
 * RefreshUI clears the list, then adds one row per pending request. Each row is copied from the
 * inspector-set prefab and named after the requester.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Friends window page listing the friend requests waiting for an answer.
    /// </summary>
    public class FriendApplyPageUI : BaseSecondPage
    {
        [SerializeField]
        GameObject requestItemPrefab;
        Transform applyList;

        void Awake()
        {
            applyList = MMUIHelper.FindDeepChild(gameObject, "applyList");
        }

        public override void RefreshUI()
        {
            // Clearing first keeps answered requests from lingering as rows.
            MMUIHelper.DestroyAllChildren(applyList);
            foreach (FriendRequestInfo request in Singleton<FriendsManager>.Instance.FriendRequestList)
            {
                FriendPageHelper.AddItem<FriendRequestItemUI>(requestItemPrefab, applyList, request.Name).SetRequestInfo(request);
            }
        }
    }
}
