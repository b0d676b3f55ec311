/*
 * Friends window with tab buttons. Each tab shows the page at the same index in PageList, and
 * red-dot markers sit on the list and apply buttons. OnWindowOpen selects the first tab, refreshes
 * the markers and reports a user behavior through ServerManager. Friend-related value-change
 * events refresh whichever pages are active, and the "NewFriend" key from NewLogicManager
 * refreshes the markers. OnInitialize sets up both subscriptions, and OnDestroy removes them.
 */
using UnityEngine;
using System.Collections;
using IxdeZo.Data;
using FensaVel.UI;
namespace IxdeZo.UI
{
    public class FriendsWindowUI : MMUIBaseWindow, FensaVel.IValueChangeEventListener
    {
        /// <summary>
        /// Paired by index with PageList: button i selects page i. Both arrays are set in the
        /// Inspector.
        /// </summary>
        [SerializeField]
        GameObject[] toggleButtonList;
        [SerializeField]
        GameObject[] PageList;
 

        GameObject btn_list;
        GameObject btn_apply;

        /// <summary>
        /// Last selected tab index, which RefreshUI uses to reselect the same tab.
        /// </summary>
        int PageIndex;

        public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {

            if (this.gameObject.activeSelf)
            {
                switch (key)
                {
                    case "sendFriendRequest":
                    case "addFriend":
                    case "deleteFriend":
                    case "searchFriend":
                    case "receiveFriendCoin":
                    case "sendFriendCoin":
                    case "refreshRecFriendList":
                    case "ignoreFriend":
                        // Only pages that are currently shown are refreshed, and each one needs a
                        // BaseSecondPage component.
                        foreach (var item in PageList)
                        {
                            if (item.activeSelf)
                            { 
                                item.GetComponent<BaseSecondPage>().RefreshUI();
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        public override void OnInitialize()
        {

            base.OnInitialize();
            //面板切换按钮
            for (int i = 0; i < toggleButtonList.Length; i++)
            {
                // All tabs share one handler; the clicked object passed in identifies which tab it
                // is.
                UIEventListener.Get(toggleButtonList[i]).onClick = OnToggleButtonClick;
            }
            //值改变事件
            Register(UserDataEventManager.Instance);
            NewLogicManager.Instance.NewLogicEvent += HandleNewLogicChange;
        }
        public override void OnDestroy()
        {

            base.OnDestroy();
            UnRegister(UserDataEventManager.Instance);
            NewLogicManager.Instance.NewLogicEvent -= HandleNewLogicChange;
        }

        public override void LoadContent()
        {

             btn_list = MMUIHelper.FindDeepChild(gameObject, "btn_list").gameObject;
             btn_apply = MMUIHelper.FindDeepChild(gameObject, "btn_apply").gameObject;
        }
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {

            base.OnWindowOpen(hash, windowInfoData);
            // The first tab is selected on every open, so toggleButtonList must not be empty.
            OnToggleButtonClick( toggleButtonList[0]);
            RefreshNewLogic();
            MonoSingleton<ServerManager>.Instance.UserBehavior("打开菜单", "好友");
        }

        public void RefreshUI() {
            OnToggleButtonClick(toggleButtonList[PageIndex]);
        }
        #region 菜单切换
        /// <summary>
        /// 菜单切换
        /// </summary>
        /// <param name="btn"></param>
        public void OnToggleButtonClick(GameObject btn)
        {
            // Tabs are matched by name, not by reference. If no name matches, buttonIndex stays 0:
            // the first page is shown while every button keeps the unselected sprite. If names
            // repeat, the last match wins.
            string buttonName = btn.name;
            int buttonIndex = 0;
            for (int i = 0; i < toggleButtonList.Length; i++)
            {
                if (toggleButtonList[i].name == buttonName)
                {
                    buttonIndex = i;
                    // Both the sprite and the UIButton normalSprite are set so the button's normal
                    // state keeps the selected look.
                    toggleButtonList[i].GetComponent<UISprite>().spriteName = "shangcheng_button_1";
                    toggleButtonList[i].GetComponent<UIButton>().normalSprite = "shangcheng_button_1";
                    PageIndex = i;
                }
                else
                {
                    toggleButtonList[i].GetComponent<UISprite>().spriteName = "shangcheng_button_2";
                    toggleButtonList[i].GetComponent<UIButton>().normalSprite = "shangcheng_button_2";
                }
            }
            // Only the page whose index equals buttonIndex is shown and refreshed; every other
            // page is hidden.
            for (int i = 0; i < PageList.Length; i++)
            {
                if (i == buttonIndex)
                {
                    PageList[i].gameObject.SetActive(true);
                    PageList[i].GetComponent<BaseSecondPage>().RefreshUI();
                }
                else
                {
                    PageList[i].gameObject.SetActive(false);
                }
            }
        }
        #endregion
        #region new逻辑
        public void HandleNewLogicChange(string key)
        {
            // Other NewLogicManager keys are ignored here.
            if (key == "NewFriend")
            {
                RefreshNewLogic();
            }
        }
        /// <summary>
        /// red dot
        /// </summary>
        public void RefreshNewLogic()
        {
            //red and new
            if (NewLogicManager.Instance.HasNewApply)
            {
                // The "haveNew" child is looked up under each button on every call. The apply
                // button's marker follows HasNewApply.
                MMUIHelper.FindDeepChild(btn_apply, "haveNew").gameObject.SetActive(true);
            }
            else
            {
                MMUIHelper.FindDeepChild(btn_apply, "haveNew").gameObject.SetActive(false);
            }
            // The list button's marker follows HasFriendsReward.
            if (NewLogicManager.Instance.HasFriendsReward)
            {
                MMUIHelper.FindDeepChild(btn_list, "haveNew").gameObject.SetActive(true);

            }
            else
            {
                MMUIHelper.FindDeepChild(btn_list, "haveNew").gameObject.SetActive(false);

            }
         
        }
        #endregion

    }
}
