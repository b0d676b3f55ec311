/*
 * Shows the opponent picked for an invasion: head icon, name, level, type, power, bounty and six
 * talent slots, all read from an InvadeHeroInfo. The window listens to UserDataEventManager and
 * rebuilds itself from InvadeDataManager's current hero whenever the 'RefreshInvadePopup' key
 * fires. It also drives InvadeDataManager.IsNewRequireAble: false while open and after a
 * challenge, and back to true only when closed with the close button. Talent blocks are cloned
 * from a prefab and kept in a list, so each refresh replaces the previous set.
 */
using UnityEngine;
using System.Collections;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using System.Collections.Generic;

namespace IxdeZo.UI
{
    public class InvadePopupUIManager : MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject btn_close;                                               //关闭按钮
        GameObject btn_chanllenge;                                          //挑战按钮
        GameObject headIcon;                                                //头像
        GameObject label_name;                                              //名字
        GameObject label_level;                                             //等级
        GameObject label_heroType;                                          //职业
        GameObject label_power;                                             //战斗力
        GameObject label_bonusScore;                                        //可赢得的战功

        /// <summary>
        /// Prefab cloned six times per refresh; it must carry a GeniusBlockUI component.
        /// </summary>
        [SerializeField]
        public GameObject GeniusBlock;                                      //天赋的格子
        GameObject talentColumn;                                            //天赋栏
        /// <summary>
        /// Holds the blocks created by the last refresh so they can be destroyed before the next
        /// one.
        /// </summary>
        List<GameObject> geniusBlockList = new List<GameObject>();          //天赋格子的列表
        
        /// <summary>
        /// //设置ui对数据事件的监听
        /// </summary>
        /// <param name="valueChangeEvent"></param>
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent +=UIResponceOnValueChange;
        }

        /// <summary>
        /// 取消监听
        /// </summary>
        /// <param name="valueChangeEvent"></param>
        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// 响应数据事件
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        /// <param name="key"></param>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // Other keys from the shared event source are ignored.
            if (key == "RefreshInvadePopup")
            {
                InitiateInvadePopup(InvadeDataManager.Instance.CurInvadeHeroInfo);
            }
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The handlers below are attached to btn_chanllenge and btn_close, so LoadContent must
            // have filled those fields before this runs.
            Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_chanllenge).onClick  =OnStartChanllengeButtonClick;
            UIEventListener.Get(btn_close).onClick       =OnCloseButtonClick;

        }

        public override void OnWindowOpen(System.Collections.Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Blocks new requests while the popup is visible; the close and challenge handlers set
            // the state afterwards.
            InvadeDataManager.Instance.IsNewRequireAble = false;
        }

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_Close").gameObject;
            btn_chanllenge = MMUIHelper.FindDeepChild(gameObject, "btn_Chanllenge").gameObject;
            headIcon = MMUIHelper.FindDeepChild(gameObject, "headIcon").gameObject;
            label_name = MMUIHelper.FindDeepChild(gameObject, "label_name").gameObject;
            label_level = MMUIHelper.FindDeepChild(gameObject, "label_level").gameObject;
            label_heroType = MMUIHelper.FindDeepChild(gameObject, "label_heroType").gameObject;
            label_power = MMUIHelper.FindDeepChild(gameObject, "label_power").gameObject;
            label_bonusScore = MMUIHelper.FindDeepChild(gameObject, "label_bonusScore").gameObject;

            talentColumn = MMUIHelper.FindDeepChild(gameObject, "talentColumn").gameObject;
        }

        void OnCloseButtonClick(GameObject button)
        {
            MMUIManager.Instance.CloseWindow("InvadeInfoPopup");
            InvadeDataManager.Instance.IsNewRequireAble = true;
        }

        void OnStartChanllengeButtonClick(GameObject button)
        {
            // The request is sent before the window closes. Here IsNewRequireAble stays false,
            // unlike closing with the close button.
            InvadeDataManager.Instance.AskServerToInvadeAPlayer();
            MMUIManager.Instance.CloseWindow("InvadeInfoPopup");
            InvadeDataManager.Instance.IsNewRequireAble = false;
        }

        /// <summary>
        /// 根据invadeInfo的数据进行弹窗初始化
        /// </summary>
        /// <param name="invadeInfo"></param>
        public void InitiateInvadePopup(InvadeHeroInfo invadeInfo)
        {
            // Each type has a hard-coded icon; a type not listed keeps the sprite from the
            // previous refresh.
            switch (invadeInfo.HeroType)
            {
                case HeroType.Knight:
                    headIcon.GetComponent<UISprite>().spriteName = "ding_2_1";
                    break;
                case HeroType.Warrior:
                    headIcon.GetComponent<UISprite>().spriteName = "ding_2_2";
                    break;
                case HeroType.Archer:
                    headIcon.GetComponent<UISprite>().spriteName = "ding_2_3";
                    break;
                case HeroType.Mage:
                    headIcon.GetComponent<UISprite>().spriteName = "ding_2_4";
                    break;
            }
            label_name.GetComponent<UILabel>().text = invadeInfo.UserHeroName;
            label_level.GetComponent<UILabel>().text = "Lv" + invadeInfo.CurLevel.ToString();
            label_bonusScore.GetComponent<UILabel>().text = "赏金： " + invadeInfo.BonusScore.ToString();
            label_power.GetComponent<UILabel>().text = "职业： " + HeroUIUtil.GetHeroTypeDes(invadeInfo.HeroType,invadeInfo.UpgradeLevel);
            label_heroType.GetComponent<UILabel>().text = "战力： " + invadeInfo.TotalPower.ToString();
            // Destroys the previous refresh's blocks first; without this, each refresh would stack
            // another six.
            foreach (GameObject go in geniusBlockList)
            {
                Destroy(go);
            }
            geniusBlockList.Clear();
            for (int i = 0; i < 6; i++)
            {
                GameObject blockObj = Instantiate(GeniusBlock) as GameObject;
                // Setting transform.parent keeps world scale, so local scale is reset to 1 right
                // after.
                blockObj.transform.parent = talentColumn.transform;
                // Blocks sit 93 units apart: i = 0 is at x 327.5 and i = 5 is at x 792.5.
                blockObj.transform.localPosition = new Vector3(327.5f + 93 * i, 47.5f, 0);
                blockObj.transform.localScale = new Vector3(1, 1, 1);
                // Every block starts locked; only filled slots are upgraded in the next loop.
                blockObj.GetComponent<GeniusBlockUI>().InitializeLockBlock();
                geniusBlockList.Add(blockObj);
            }
            // GeniusSlotInfo is read at indices 1 to 6, with index i going to block i-1. Index 0
            // is not read, and null slots stay locked.
            for (int i = 1; i < 7; i++)
            {
                if (invadeInfo.GeniusSlotInfo[i] != null)
                {
                    geniusBlockList[i - 1].GetComponent<GeniusBlockUI>().InitializeGeniusBlock(invadeInfo.GeniusSlotInfo[i]);
                }
            }
        }

    }
}
