/*
 * Shows one genius slot: either an empty placeholder, or a genius's icon, frame, title,
 * description and an action button tied to a hero slot id. Awake runs LoadContent to cache the
 * widgets, and this must happen before SetGeniusInfo is called. SetGeniusInfo stores the genius
 * and slot id and switches between the empty and equipped subtrees. For a non-null genius it calls
 * RefreshUI, which picks the button text and click handler from whether the genius is equipped and
 * whether the slot is already filled.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;
namespace IxdeZo.UI
{
    public  class ChangeGeniusItemUI : MonoBehaviour
    {
        UnityEngine.GameObject empty;
        UnityEngine.GameObject equiped;
        UISprite geniusIcon;
        UILabel label_gTitle;
        UILabel label_des;
        UnityEngine.GameObject btn_choose;
        UILabel label_choose;
        UISprite genius_frame;
        GeniusInfo thisGeniusInfo;
        int slotId;
        /// <summary>
        /// Item data wrapping one GeniusInfo for a loop scroll view. ChooseGeniusPopupUI unpacks it
        /// in OnInitGeniusData.
        /// </summary>
        public class ChangeGeniusItemData: LoopItemData{
            public GeniusInfo GeniusData;
            public ChangeGeniusItemData(GeniusInfo geInfo) {
                GeniusData = geInfo;
            }
        }

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
             empty = MMUIHelper.FindDeepChild(gameObject, "empty").gameObject;
             genius_frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "genius_frame");
             equiped = MMUIHelper.FindDeepChild(gameObject, "equiped").gameObject;
             geniusIcon = MMUIHelper.FindDeepChild<UISprite>(equiped, "geniusIcon");
             label_des = MMUIHelper.FindDeepChild<UILabel>(equiped, "label_des");
             btn_choose = MMUIHelper.FindDeepChild(equiped, "btn_choose").gameObject;
             label_gTitle = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_gTitle");
             label_choose = MMUIHelper.FindDeepChild<UILabel>(btn_choose, "label_choose");
          
        }

        //传入空则出现empty界面
        public void SetGeniusInfo(GeniusInfo geInfo,int sId)
        {
            thisGeniusInfo = geInfo;
            slotId = sId;
            // A null genius skips RefreshUI, so only the empty placeholder is visible.
            if (thisGeniusInfo == null)
            {
                empty.SetActive(true);
                equiped.SetActive(false);

               
            }
            else {
                empty.SetActive(false);
                equiped.SetActive(true);
                RefreshUI();
            }
        }
        void RefreshUI()
        {
            geniusIcon.spriteName = GeniusUIUtil.GetGeniusIconSprite(thisGeniusInfo);
            genius_frame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(thisGeniusInfo);

            label_gTitle.text = thisGeniusInfo.Name + "  " + thisGeniusInfo.CurrentLevel + Localization.Get("lv"); ;
            label_des.text = thisGeniusInfo.GeniusDisplayDes;
           
            if(thisGeniusInfo.IsEquiped)
            {
                label_choose.text =  Localization.Get("unload");;
                // Assigning onClick with = replaces the previous handler, so reusing this item for
                // another genius never stacks handlers. The lambda reads slotId from the field
                // when clicked, not when assigned.
                UIEventListener.Get(btn_choose).onClick = (UnityEngine.GameObject btn) =>
                {
                    User.Me.CurHero.UnEquipGenius(slotId);
                   
                    return;
                };
            }else{
                // Whether the target slot already holds a genius only changes the label between
                // "load" and "change"; the click action is the same.
                if (User.Me.CurHero.GeniusSlotInfo[slotId] == null) {
                    label_choose.text =  Localization.Get("load");
                    
                }else{
                    label_choose.text =  Localization.Get("change");
                }
                UIEventListener.Get(btn_choose).onClick = (UnityEngine.GameObject btn) =>
                {
                    User.Me.CurHero.EquipGenius(slotId,thisGeniusInfo);

                    // The popup closes after equipping, while the unequip path above leaves it
                    // open.
                    FensaVel.UI.MMUIManager.Instance.CloseWindow("ChooseGeniusPopup");
                    return;
                };
            }

          
        }
    }
}
