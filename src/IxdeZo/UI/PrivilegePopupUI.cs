/*
 * VIP privilege popup. It shows the player's VIP level and progress toward the next level, plus
 * the perks and gift of one browsed level with a claim button. tempPrivilege holds the browsed
 * level: OnWindowOpen picks where it starts, and the left and right arrows move it. Each change
 * runs RefreshUI, RefreshLabel and RefreshReward, and all three look the level up in the privilege
 * manager's dictionaries. From OnInitialize until OnDestroy the window listens to user data events
 * and redraws on purchase and claim events while it is active.
 */
using System.Collections.Generic;
using FensaVel;
using UnityEngine;
using System.Collections;
using System;
using IxdeZo.Data;
using FensaVel.UI;
// ReSharper disable once CheckNamespace
namespace IxdeZo.UI
{
    public class PrivilegePopupUI : MMUIBaseWindow,IValueChangeEventListener
    {

        private GameObject btn_close;
        private GameObject btn_get;
        private GameObject btn_finish;
        private Transform rewardContent;

        public GameObject common;
        public GameObject genius;
        public GameObject item;

        private UILabel label_title; 
        /// <summary>
        /// X offset of the first reward icon; each following icon sits Distance further right.
        /// </summary>
        private float StartX = -214f;

        private float Distance = 140f;

        private GameObject spr_right;
        private GameObject spr_left;

        private GameObject nottop;
        private GameObject istop;

        private GameObject btn_buy;
        private GameObject privilege_new;

        private UILabel label_CVIP;
        private UISprite spr_fill;
        private UILabel label_leftMoney;
        private UILabel label_NextVIP;
        private UILabel label_fill;
        private UILabel label_content;
        private UILabel label_Vip_title;
        private UILabel label_reward_title;

        /// <summary>
        /// VIP level being browsed. It stays within 0 to 15 because the arrows are hidden at the
        /// two ends.
        /// </summary>
        private int tempPrivilege;
        private bool isOpen;


        //响应数值改变事件
        public void Register(IValueChangeEvent valuechange)
        {
            valuechange.ValueChangeEvent += UIResponceOnValueChange;
        }
        public void UnRegister(IValueChangeEvent valuechange)
        {
            valuechange.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// Redraws only for the purchase and claim keys, and only while the window is active; other
        /// keys and inactive windows are ignored.
        /// </summary>
        public void UIResponceOnValueChange(System.Object oldValue, System.Object newValue, string key)
        {
            if (key == "purchaseDiamond"||key=="PurchaseSuccesss"||key=="ReceiveVIP")
            {
                if (gameObject.activeSelf)
                {
                    RefreshUI();
                    RefreshLabel();
                    RefreshReward();
                }

            }
        }

        /// <summary>
        /// Registers for user data events and wires the close, buy and arrow buttons; the matching
        /// unregister is in OnDestroy.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(Singleton<UserDataEventManager>.Instance);
            UIEventListener.Get(btn_close).onClick = ClosePage;
            UIEventListener.Get(btn_buy).onClick = o => Singleton<MMUIManager>.Instance.OpenWindow("EDPurchasePopup");
            // The arrows change tempPrivilege in place and redraw all three areas. RefreshUI hides
            // the left arrow at 0 and the right arrow at 15, so clicks cannot move the value
            // outside that range.
            UIEventListener.Get(spr_left).onClick = o =>
            {
                tempPrivilege--;
                RefreshUI();
                RefreshLabel();
                RefreshReward();
            };

            UIEventListener.Get(spr_right).onClick = o =>
            {
                tempPrivilege++;
                RefreshUI();
                RefreshLabel();
                RefreshReward();
            };

        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }


        public override void OnWindowClose(Hashtable hash)
        {
            base.OnWindowClose(hash);
            isOpen = false;
        }

        public override void LoadContent()
        {
            nottop = MMUIHelper.FindDeepChild(gameObject, "nottop").gameObject;
            istop = MMUIHelper.FindDeepChild(gameObject, "istop").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_get = MMUIHelper.FindDeepChild(gameObject, "btn_get").gameObject;
            btn_finish = MMUIHelper.FindDeepChild(gameObject, "btn_finish").gameObject;
            rewardContent = MMUIHelper.FindDeepChild(gameObject, "rewardContent");
            spr_right = MMUIHelper.FindDeepChild(gameObject, "spr_right").gameObject;
            spr_left = MMUIHelper.FindDeepChild(gameObject, "spr_left").gameObject;
            btn_buy = MMUIHelper.FindDeepChild(gameObject, "btn_buy").gameObject;

            label_CVIP = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_CVIP");
            label_Vip_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_Vip_title");
            spr_fill = MMUIHelper.FindDeepChild<UISprite>(gameObject, "spr_fill");
            label_fill = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fill");
            label_leftMoney = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_leftMoney");
            label_NextVIP = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_NextVIP");
            label_content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
            label_reward_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_reward_title");
            // The new-gift marker is looked up under btn_get, so it hides whenever that button
            // does.
            privilege_new = MMUIHelper.FindDeepChild(btn_get, "haveNew").gameObject;

        }

        public void RefreshUI()
        {
            // istop and nottop are mutually exclusive, split at V_15.
            istop.gameObject.SetActive(Singleton<PrivilegeManager>.Instance.UserPrivilege >= PrivilegeLevel.V_15);
            nottop.gameObject.SetActive(Singleton<PrivilegeManager>.Instance.UserPrivilege < PrivilegeLevel.V_15);
            // PrivilegeRewardDic needs an entry for every browsable level from 0 to 15, or this
            // lookup throws.
            PrivilegeRewardInfo temp = Singleton<PrivilegeManager>.Instance.PrivilegeRewardDic[tempPrivilege];

            btn_get.SetActive(!temp.IsReceived);
            // Reassigned on every refresh. The lambda reads tempPrivilege when the button is
            // clicked, not when the handler is assigned.
            UIEventListener.Get(btn_get).onClick = o => Singleton<PrivilegeManager>.Instance.ReceiveReward(tempPrivilege);
            
            // A completed gift uses the plain button sprite, and an unfinished one uses the
            // alternative sprite. The claim button stays visible until the gift is received, and
            // then btn_finish takes its place.
            if (temp.IsCompleted)
            {
                btn_get.GetComponent<UISprite>().spriteName = "kuang_button_4";
                btn_get.GetComponent<UIButton>().normalSprite = "kuang_button_4";
            }
            else
            {
                btn_get.GetComponent<UISprite>().spriteName = "kuang_button_4_1";
                btn_get.GetComponent<UIButton>().normalSprite = "kuang_button_4_1";
                
            }
            btn_finish.SetActive(temp.IsReceived);

            spr_left.SetActive(tempPrivilege != 0);
            spr_right.SetActive(tempPrivilege != 15);

            label_CVIP.text = "VIP" + Singleton<PrivilegeManager>.Instance.UserPrivilege;

            label_Vip_title.text = string.Format("VIP{0} 特权信息", tempPrivilege.ToString());

            // Target level for the progress bar: one above the current level, capped at 15.
            var temp2 = Singleton<PrivilegeManager>.Instance.UserPrivilege >= PrivilegeLevel.V_15
                ? 15 : (int) Singleton<PrivilegeManager>.Instance.UserPrivilege + 1;

            // Progress is current money over the target level's diamond threshold. With 300 of
            // 1000, the fill is 0.3, the label reads "300/1000" and 700 is shown as left. Money is
            // cast to int before the division.
            spr_fill.fillAmount = (int) Singleton<PrivilegeManager>.Instance.CurrentMoney*1f/
                  (Singleton<PrivilegeManager>.Instance.PrivilegeDic[temp2].TargetDiamond *1f);
            label_fill.text = Singleton<PrivilegeManager>.Instance.CurrentMoney + "/" +
                                Singleton<PrivilegeManager>.Instance.PrivilegeDic[temp2].TargetDiamond;
            label_leftMoney.text = (Singleton<PrivilegeManager>.Instance.PrivilegeDic[temp2].TargetDiamond -
                                      (int)Singleton<PrivilegeManager>.Instance.CurrentMoney)+"";

            label_NextVIP.text = "VIP" + temp2;
            label_reward_title.text = string.Format("VIP{0} 超值礼包包含以下内容", tempPrivilege.ToString());

            privilege_new.SetActive(temp.IsCompleted);

        }



        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            // The slide-in tween plays only when the purchase popup is not already active.
            if (!Singleton<MMUIManager>.Instance.GetWindow("EDPurchasePopup").IsActived)
            {
                TweenPosition tween = MMUIHelper.FindDeepChild(gameObject, "bg").GetComponent<TweenPosition>();

                tween.ResetToBeginning();
                tween.PlayForward();
                
            }



            // Browsing starts one level above the current one, capped at 15: a cast value of 3
            // opens on 4, and 15 stays on 15. Users at V_0 open on 0 rather than 1.
            tempPrivilege = (int)Singleton<PrivilegeManager>.Instance.UserPrivilege+1;
            if (tempPrivilege > 15)
            {
                tempPrivilege = 15;
            }

            if (Singleton<PrivilegeManager>.Instance.UserPrivilege == PrivilegeLevel.V_0)
            {
                tempPrivilege =0;
            }

            RefreshUI();
            RefreshLabel();
            RefreshReward();

            // Checked after drawing. If purchases are not open, a short message is shown and both
            // popups are closed.
            if (!Singleton<SDKPayMentManager>.Instance.IsPurchaseOpen)
            {
                MessageHelper.ShowShortMessage("付费尚未开放！");
                ClosePage(gameObject);
            }
        }

        public void RefreshLabel()
        {
            // The parent of label_content must carry a UIScrollView; resetting it scrolls the new
            // text back to the start.
            label_content.transform.parent.GetComponent<UIScrollView>().ResetPosition();
           
            
            string privilegeContent = string.Empty;
            // Every perk line ends with CRLF, including the last one.
            foreach (var VARIABLE in Singleton<PrivilegeManager>.Instance.PrivilegeDescribeDic[tempPrivilege])
            {
                privilegeContent += VARIABLE;
                privilegeContent += "\r\n";
            }

            label_content.text = privilegeContent;

        }


        public void RefreshReward()
        {
            // Clears the previous icons before building the browsed level's list.
            MMUIHelper.DestroyAllChildren(rewardContent);
            List<CommonRewardData> rewardList = Singleton<PrivilegeManager>.Instance.PrivilegeRewardDic[tempPrivilege].RewardList;

            for (int i = 0; i < rewardList.Count; i++)
            {
                GenerateReward(rewardList[i],i);
            }
        }

        /// <summary>
        /// Picks the prefab by reward type and places it at StartX + i × Distance, so indices 0, 1
        /// and 2 sit at -214, -74 and 66. A reward type not listed adds no icon, but its index
        /// still leaves a gap in the row. Clicking an icon shows the tips for that icon's own
        /// reward.
        /// </summary>
        public void GenerateReward(CommonRewardData theReward,int i)
        {
            switch (theReward.RewardType)
            {
                case CommonRewardType.Gold:
                case CommonRewardType.Diamond:
                case CommonRewardType.Honour:
                case CommonRewardType.Melten:
                    // Each copy is parented under rewardContent with its scale reset to one before
                    // it is positioned.
                    GameObject temp = Instantiate(common) as GameObject;
                    temp.transform.parent = rewardContent.transform;
                    temp.transform.localScale = Vector3.one;
                    temp.transform.localPosition = new Vector3(StartX+i*Distance,0,0);
                    temp.GetComponent<IRewardSet>().SetThisRewardInfo(theReward);
                    UIEventListener.Get(temp).onClick = o => 
                    RewardHelper.ShowCommonRewardTips(theReward);
                    break;
                case CommonRewardType.GeniusFrag:
                    GameObject temp2 = Instantiate(genius) as GameObject;
                    temp2.transform.parent = rewardContent.transform;
                    temp2.transform.localScale = Vector3.one;
                    temp2.transform.localPosition = new Vector3(StartX+i*Distance, 0, 0);
                    temp2.GetComponent<IRewardSet>().SetThisRewardInfo(theReward);
                    UIEventListener.Get(temp2).onClick = o =>
                        RewardHelper.ShowCommonRewardTips(theReward);
                    break;
                case CommonRewardType.Item:
                    GameObject temp3 = Instantiate(item) as GameObject;
                    temp3.transform.parent = rewardContent.transform;
                    temp3.transform.localScale = Vector3.one;
                    temp3.transform.localPosition = new Vector3(StartX+i*Distance, 0, 0);
                    temp3.GetComponent<IRewardSet>().SetThisRewardInfo(theReward);
                    UIEventListener.Get(temp3).onClick = o =>
                        RewardHelper.ShowCommonRewardTips(theReward);
                    break;
            }
            
            
        }

        /// <summary>
        /// Also closes the purchase popup, which btn_buy opens from this window.
        /// </summary>
        public void ClosePage(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("PrivilegePopup");
            Singleton<MMUIManager>.Instance.CloseWindow("EDPurchasePopup");

        }
    }
}
