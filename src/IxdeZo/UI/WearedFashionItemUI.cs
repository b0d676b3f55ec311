/*
 * Drives one fashion slot of the current hero, for the fPosition set in the inspector.
 * SetFashionInfo reads BodyFashionList, wires both buttons and shows the empty or the worn view.
 * The badge follows NewLogicManager's fashion state, subscribing in Awake and unsubscribing in
 * OnDestroy. In the worn view, the frame sprite and size depend on how many bonuses the fashion
 * has.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;
namespace IxdeZo.UI
{
    public class WearedFashionItemUI:MonoBehaviour
    {
        [SerializeField]
        FashionPos fPosition;                                           //时装能穿的部位
        GameObject btn_curFashion;                                        //已穿时装图标按钮
        GameObject btn_empty;                                           //未穿时装还能穿的情况的按钮
        GameObject equiped;                                             //已穿时装的spacket
        GameObject isNew;                                               //有更新的时装可用
        UISprite frame;                                                 //时装的frame
        FashionInfo thisFashionInfo;                                    //自己的时装信息

        void Awake()
        {
            LoadContent();
            // Removed in OnDestroy so the manager's event never reaches a destroyed item.
            NewLogicManager.Instance.NewLogicEvent += HandleNewLogicChange;
        }

        void OnDestroy()
        {
            NewLogicManager.Instance.NewLogicEvent -= HandleNewLogicChange;
        }

        /// <summary>
        /// 检测警告事件的响应入口
        /// </summary>
        /// <param name="key"></param>
        public void HandleNewLogicChange(string key)
        {
            // Only fashion changes refresh this badge; equipment and refine keys are ignored.
            if (key == "NewFashionDataChange")
                RefreshNewLogic();
        }

        /// <summary>
        /// 刷新时装的new感叹号警告
        /// </summary>
        private void RefreshNewLogic()
        {
            NewLogicManager NL = NewLogicManager.Instance;
            // The badge stays hidden unless the manager reports new fashion at this slot's
            // position.
            isNew.SetActive(false);
            if (NL.HaveNewFashion && NL.NewFashionPos.Contains(fPosition))
            {
                isNew.SetActive(true);
            }
        }

        /// <summary>
        /// 加载prefab内容
        /// </summary>
        void LoadContent()
        {
            btn_empty = MMUIHelper.FindDeepChild(gameObject, "btn_empty").gameObject;
            equiped = MMUIHelper.FindDeepChild(gameObject, "existed").gameObject;
            btn_curFashion = MMUIHelper.FindDeepChild(equiped, "btn_curFashion").gameObject;
            isNew = MMUIHelper.FindDeepChild(gameObject, "isNew").gameObject;
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
        }

        /// <summary>
        /// 传入时装信息的修改入口
        /// </summary>
        public void SetFashionInfo()
        {
            thisFashionInfo = User.Me.CurHero.BodyFashionList[fPosition];
            UIEventListener.Get(btn_empty).onClick = OpenChangeFashionWindow;
            UIEventListener.Get(btn_curFashion).onClick = OpenChangeFashionWindow;

            // The badge is refreshed even for an empty slot.
            RefreshNewLogic();
            if (thisFashionInfo == null)
            {
                btn_empty.SetActive(true);
                equiped.SetActive(false);
            }
            else
            {
                btn_empty.SetActive(false);
                equiped.SetActive(true);
                RefreshUI();
            }
        }

        /// <summary>
        /// 更新ui内容
        /// </summary>
        private void RefreshUI()
        {
            btn_curFashion.GetComponent<UISprite>().spriteName = EquipUIUtil.GetFashionSpriteName(thisFashionInfo);
            btn_curFashion.GetComponent<UIButton>().normalSprite = EquipUIUtil.GetFashionSpriteName(thisFashionInfo);
            // More than one bonus uses the larger frame at 123 by 123; zero or one bonus uses 110
            // by 110.
            if (thisFashionInfo.BonusDic.Count > 1)
            {
                frame.spriteName = "kuang_6";
                frame.width = 123;
                frame.height = 123;
            }
            else
            {
                frame.spriteName = "kuang_5";
                frame.width = 110;
                frame.height = 110;
            }
        }

        /// <summary>
        /// 弹出更换面板
        /// </summary>
        void OpenChangeFashionWindow(GameObject button)
        {
            // Unlike the equipment slot, the empty-slot popup gets the position as the enum value
            // rather than a string.
            if (thisFashionInfo == null)
                MMUIManager.Instance.OpenWindow("ChangeFashionPopup", MMUIHelper.Hash("FashionPosition",fPosition));
            else
                MMUIManager.Instance.OpenWindow("FashionDetailPopup", MMUIHelper.Hash("FromWindow", "HeroDetail", "FashionInfo", thisFashionInfo));
        }
    }
}
