/*
 * Each time the popup opens, lists FriendsManager's friends as copies of the TeamPlayerItem
 * template under friendGrid. Each copy's btn_choose passes its friend to SecretStageManager and
 * closes the popup. LoadContent finds the widgets, and OnInitialize then uses btn_close.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The friends who may join the secret stage, one card each; choosing one asks the server for
    /// that teammate (SecretStageManager.SelectTeamMate) and closes the popup.
    /// </summary>
    public class TeamPlayerPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        GameObject friendGrid;
        GameObject TeamPlayerItem;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            friendGrid = MMUIHelper.FindDeepChild(gameObject, "friendGrid").gameObject;
            TeamPlayerItem = MMUIHelper.FindDeepChild(gameObject, "TeamPlayerItem").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The grid is emptied first, so reopening does not stack a second set of cards.
            MMUIHelper.DestroyAllChildren(friendGrid.transform);
            foreach (FriendInfo friend in FriendsManager.Instance.FriendsList)
            {
                // A copy made on each pass, so each button's handler keeps its own friend.
                FriendInfo thisFriend = friend;
                GameObject item = Instantiate(TeamPlayerItem) as GameObject;
                item.transform.parent = friendGrid.transform;
                // Activated explicitly, so a copy shows whatever the template's own active state
                // is.
                item.SetActive(true);
                item.GetComponent<MyTeamItemUI>().SetThisFriendInfo(friend);
                UIEventListener.Get(MMUIHelper.FindDeepChild(item, "btn_choose").gameObject).onClick = a =>
                {
                    SecretStageManager.Instance.SelectTeamMate(thisFriend);
                    MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
                };
            }
        }
    }
}
