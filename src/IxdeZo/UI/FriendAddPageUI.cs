/*
 * Awake caches the search input, the result slot and the list, then wires three buttons straight
 * to FriendsManager. None of these handlers redraws the page. The page shows new data only when
 * RefreshUI runs, which reads the manager's SearchedFriend and RecommendFriendList.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Friends window page for finding players: a search by name or id with its result, and the
    /// recommended players, which can be refreshed or all applied to at once.
    /// </summary>
    public class FriendAddPageUI : BaseSecondPage
    {
        /// <summary>
        /// Set in the inspector; one copy is made per recommended player.
        /// </summary>
        [SerializeField]
        GameObject recomItemPrefab;
        UIInput input_search;
        RecomFriendItemUI searchResult;
        Transform recomList;

        void Awake()
        {
            input_search = MMUIHelper.FindDeepChild<UIInput>(gameObject, "input_search");
            searchResult = MMUIHelper.FindDeepChild<RecomFriendItemUI>(gameObject, "searchResult");
            recomList = MMUIHelper.FindDeepChild(gameObject, "recomList");
            UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, "btn_search").gameObject).onClick = OnSearchClick;
            UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, "btn_refresh").gameObject).onClick =
                go => Singleton<FriendsManager>.Instance.SendRefreshRecFriend();
            // A single call sends the whole recommended list.
            UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, "btn_applyAll").gameObject).onClick =
                go => Singleton<FriendsManager>.Instance.SendFriendRequest(Singleton<FriendsManager>.Instance.RecommendFriendList);
        }

        void OnSearchClick(GameObject btn)
        {
            // Surrounding spaces are dropped, so "  Ann " searches for "Ann".
            string text = input_search.value.Trim();
            // Empty or all-space input sends no search.
            if (text.Length == 0)
            {
                return;
            }
            Singleton<FriendsManager>.Instance.SearchFriend(text);
        }

        public override void RefreshUI()
        {
            FriendInfo searched = Singleton<FriendsManager>.Instance.SearchedFriend;
            // The result slot is hidden while there is no searched friend.
            searchResult.gameObject.SetActive(searched != null);
            if (searched != null)
            {
                searchResult.SetFriendInfo(searched);
            }
            // Rows are rebuilt from scratch so that none are left from an earlier list.
            MMUIHelper.DestroyAllChildren(recomList);
            foreach (FriendInfo friend in Singleton<FriendsManager>.Instance.RecommendFriendList)
            {
                FriendPageHelper.AddItem<RecomFriendItemUI>(recomItemPrefab, recomList, friend.Name).SetFriendInfo(friend);
            }
        }
    }
}
