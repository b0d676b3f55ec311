/*
 * Drives one equipment slot of the current hero, for the ePosition set in the inspector.
 * SetEquipInfo reads the item at that position, wires both buttons, and shows either the empty
 * button or the equipped icon with its frame, refine level and color. A badge follows
 * NewLogicManager's state: the item subscribes in Awake, unsubscribes in OnDestroy, and recomputes
 * the badge on the equipment and refine change keys. Clicking opens the change popup for an empty
 * slot or the detail popup for a worn item.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class WearedEquipItemUI : MonoBehaviour {

        [SerializeField]
        EquipPos ePosition;                                             //装备能穿的部位
        GameObject btn_curEquip;                                        //已穿装备图标按钮
        GameObject btn_empty;                                           //未穿装备还能穿的情况的按钮
        GameObject equiped;                                             //已穿装备的spacket
        UISprite eFrame;                                                //穿戴装备的边框图标
        UILabel eLevel;                                                 //穿戴装备的精炼等级
        GameObject isNew;                                               //有更新的装备可用
        GameObject label_isNew;                                         //new的文字，分配每个按钮下不同的new
        GameObject new_equip;                                           //new装备可用的文字
        EquipInfo thisEquipInfo;                                        //自己的装备信息
        
        void Awake()
        {
            LoadContent();
            // Paired with the removal in OnDestroy so the manager's event does not keep calling a
            // destroyed item.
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
            if (key == "NewEquipDataChange" || key == "NewRefineDataChange")
                RefreshNewLogic();
        }

        /// <summary>
        /// 刷新装备和精炼的new感叹号警告
        /// </summary>
        private void RefreshNewLogic()
        {
            NewLogicManager NL = NewLogicManager.Instance;
            // The badge starts hidden and stays hidden only when no check below matches. Its child
            // labels keep whatever state the last match gave them.
            isNew.SetActive(false);
            //装备优先
            if(NL.HaveNewEquip && NL.NewEquipPosList.Contains(ePosition))
            {
                isNew.SetActive(true);
                label_isNew.SetActive(false);
                new_equip.SetActive(true);
                return;
            }
            else if (NL.HaveNewRefine && NL.RefinePosList.Contains(ePosition))
            {
                isNew.SetActive(true);
                label_isNew.SetActive(true);
                new_equip.SetActive(false);
            }

            // Reads the live equipped list rather than thisEquipInfo, so a refresh event that
            // arrives before SetEquipInfo still works. An item with IsJewelAvailable shows the
            // same label as refine news.
            if (User.Me.CurHero.EquipedList[ePosition] !=null  && User.Me.CurHero.EquipedList[ePosition].IsJewelAvailable)
            {
                isNew.SetActive(true);
                label_isNew.SetActive(true);
                new_equip.SetActive(false);
            }
            
        }

        /// <summary>
        /// 加载prefab内容
        /// </summary>
        void LoadContent()
        {
              btn_empty = MMUIHelper.FindDeepChild(gameObject,"btn_empty").gameObject;
              equiped = MMUIHelper.FindDeepChild(gameObject,"existed").gameObject;
              btn_curEquip = MMUIHelper.FindDeepChild(equiped,"btn_curEquip").gameObject;
              eFrame = MMUIHelper.FindDeepChild<UISprite>(btn_curEquip, "frame");
              eLevel = MMUIHelper.FindDeepChild<UILabel>(btn_curEquip, "level");
              isNew = MMUIHelper.FindDeepChild(gameObject, "isNew").gameObject;
              label_isNew = MMUIHelper.FindDeepChild(isNew, "label_isNew").gameObject;
              new_equip = MMUIHelper.FindDeepChild(isNew, "new_equip").gameObject;
        }

        /// <summary>
        /// 传入装备信息的修改入口
        /// </summary>
        public void SetEquipInfo()
        {
            thisEquipInfo = User.Me.CurHero.EquipedList[ePosition];
            UIEventListener.Get(btn_empty).onClick   = OpenChangeEquipWindow;
            UIEventListener.Get(btn_curEquip).onClick = OpenChangeEquipWindow;

            // The badge is refreshed whether or not the slot holds an item.
            RefreshNewLogic();
            if (thisEquipInfo ==null)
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
            btn_curEquip.GetComponent<UISprite>().spriteName = EquipUIUtil.GetEquipSpriteName(thisEquipInfo);
            btn_curEquip.GetComponent<UIButton>().normalSprite = EquipUIUtil.GetEquipSpriteName(thisEquipInfo);
            eFrame.spriteName        = EquipUIUtil.GetEquipFrameSpriteName(thisEquipInfo);
            // The refine level belongs to the position, not the item; for example, level 3 gives
            // '+3'.
            eLevel.text              = "+" + User.Me.CurHero.PosRefineData[thisEquipInfo.EquipPosition].CurLevel.ToString();
            eLevel.color             = EquipUIUtil.GetColorValue(thisEquipInfo.EquipColor);
        }

        /// <summary>
        /// 弹出更换面板
        /// </summary>
        /// <param name="button"></param>
        void OpenChangeEquipWindow(GameObject button)
        {
            // For an empty slot, the position is passed as a string. For a worn item, the
            // EquipInfo itself is passed, and HeroDetail is marked as the source.
            if (thisEquipInfo== null)
                MMUIManager.Instance.OpenWindow("ChangeEquipPopup", MMUIHelper.Hash("EquipPosition", ePosition.ToString()));
            else
                MMUIManager.Instance.OpenWindow("EquipDetailPopup", MMUIHelper.Hash("FromWindow", "HeroDetail", "EquipInfo", thisEquipInfo));
        }
    }
}
