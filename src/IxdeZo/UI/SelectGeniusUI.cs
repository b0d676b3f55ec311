/*
 * Represents one genius slot in the genius window. It has a locked page and an unlocked page, and
 * the unlocked page shows either an empty state or an equipped genius. GeniusWindowUI calls
 * SetLocked and SetEmptyDes on every slot, then SetGeniusInfo on the unlocked ones. Clicking the
 * slot opens a detail popup for an equipped genius or a chooser popup for an empty one, and both
 * receive the slot id. A "new" marker reflects NewLogicManager's lists, and the upgrade button
 * levels the genius up in place. Awake loads the children and wires the buttons.
 */
using UnityEngine;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;

namespace IxdeZo.UI
{
    public class SelectGeniusUI : MonoBehaviour
    {
        GameObject page_unlocked;
        GameObject page_locked;


        //empty
        GameObject empty;
        UILabel empty_des;
        
        //equiped
        GameObject equiped;
        GameObject btn_emptySelect;
        GameObject btn_genius;
        UISprite GeniusFrame;
        UILabel label_gTitle;
        UILabel label_des;
        GameObject exp;
        UILabel detail;
        GameObject btn_upgrade;
        GameObject haveNew;

        GeniusInfo thisGeniusInfo;
        /// <summary>
        /// This is the 1-based slot id passed in by the caller and forwarded to the popups.
        /// </summary>
        int slotId;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(btn_emptySelect).onClick = ShowGeniusDetail;
            UIEventListener.Get(btn_genius).onClick = ShowGeniusDetail;
            UIEventListener.Get(btn_upgrade).onClick = UpgradeGenius;
        }

        void Start()
        {

        }

        void Update()
        {

        }

        private void RefreshNewLogic()
        {
            haveNew.SetActive(false);
            var logicManager = IxdeZo.Data.NewLogicManager.Instance;
            // An empty slot shows the marker when any genius is available. An equipped slot shows
            // it when there is a new genius and this one is in the level-up list.
            if (thisGeniusInfo == null
                && logicManager.AvailableGeniusList.Count > 0)
            {
                haveNew.SetActive(true);
            }

            if (thisGeniusInfo != null
                && logicManager.HaveNewGenius
                && Singleton<IxdeZo.Data.NewLogicManager>.Instance.GeniusToLevelUp.Contains(thisGeniusInfo))
            {
                haveNew.SetActive(true);
            }
        }

        public void LoadContent()
        {
            page_unlocked = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "unlocked").gameObject;
            page_locked = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "locked").gameObject;

            empty = FensaVel.UI.MMUIHelper.FindDeepChild(page_unlocked, "empty").gameObject;
            // The description label lives under the locked page, so SetEmptyDes text is visible
            // only while the slot is locked.
            empty_des = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(page_locked, "des");
            equiped = FensaVel.UI.MMUIHelper.FindDeepChild(page_unlocked, "equiped").gameObject;
            btn_emptySelect = FensaVel.UI.MMUIHelper.FindDeepChild(empty, "btn_selectGenius").gameObject;
            btn_genius = FensaVel.UI.MMUIHelper.FindDeepChild(equiped, "geIcon").gameObject;
            GeniusFrame = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(btn_genius, "frame");
            label_gTitle = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(equiped, "label_gTitle");
            label_des = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(equiped, "label_des");
            exp = FensaVel.UI.MMUIHelper.FindDeepChild(equiped, "exp").gameObject;
            btn_upgrade = FensaVel.UI.MMUIHelper.FindDeepChild(equiped, "btn_upgrade").gameObject;
            // The marker sits under the unlocked page, so it cannot appear while SetLocked is in
            // effect.
            haveNew = FensaVel.UI.MMUIHelper.FindDeepChild(page_unlocked, "haveNew").gameObject;
        }

        public void SetGeniusInfo(GeniusInfo gInfo ,int sId)
        {
            page_unlocked.gameObject.SetActive(true);
            page_locked.gameObject.SetActive(false);
            thisGeniusInfo = gInfo;
            slotId = sId;
            // This runs before the null branch because RefreshNewLogic handles a null genius
            // itself.
            RefreshNewLogic();
            if (gInfo == null)
            {
                empty.gameObject.SetActive(true);
                equiped.gameObject.SetActive(false);
            }
            else
            {
                empty.gameObject.SetActive(false);
                equiped.gameObject.SetActive(true);

                thisGeniusInfo = gInfo;
                slotId = sId;
                RefreshUI();
            }
        }

        public void SetEmptyDes(string des)
        {
            empty_des.text = des;
        }

        public void RefreshUI()
        {
            btn_genius.GetComponent<UISprite>().spriteName = GeniusUIUtil.GetGeniusIconSprite(thisGeniusInfo);
            btn_genius.GetComponent<UIButton>().normalSprite = GeniusUIUtil.GetGeniusIconSprite(thisGeniusInfo);

            GeniusFrame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(thisGeniusInfo);
            // The title is the name, two spaces, the current level and the localized "lv" text,
            // for example name, spaces, "3", then that text.
            label_gTitle.text = FensaVel.UI.MMUIHelper.BuildString(thisGeniusInfo.Name, "  ", thisGeniusInfo.CurrentLevel, Localization.Get("lv"));
            label_des.text = thisGeniusInfo.GeniusDisplayDes;
            exp.GetComponent<GeniusExpUI>().SetGeniusInfo(thisGeniusInfo);

            // At max level the upgrade button is hidden, so UpgradeGenius cannot be clicked for
            // that genius.
            if (thisGeniusInfo.ReachMaxLevel)
            {
                btn_upgrade.SetActive(false);
            }
            else
            {
                btn_upgrade.SetActive(true);
            }
        }

        public void SetLocked()
        {
            page_locked.gameObject.SetActive(true);
            page_unlocked.gameObject.SetActive(false);
        }

        /// <summary>
        /// The button sits under the equipped page, which SetGeniusInfo shows only for a non-null
        /// genius. After a level-up only this slot refreshes; this method notifies no other window.
        /// </summary>
        public void UpgradeGenius(GameObject button)
        {
            if (thisGeniusInfo.IsLevelUpAvailable)
            {
                thisGeniusInfo.LevelUp();
                RefreshUI();
                RefreshNewLogic();
            }
            else
            {
                MessageHelper.ShowShortMessage(Localization.Get("notEnoughFragment"));
            }
        }

        /// <summary>
        /// Both the empty-slot button and the icon route here. A null genius opens the chooser for
        /// this slot instead of the detail popup.
        /// </summary>
        public void ShowGeniusDetail(GameObject button)
        {
            if (thisGeniusInfo != null)
            {
                FensaVel.UI.MMUIManager.Instance.OpenWindow("GeniusDetailPopup",FensaVel.UI.MMUIHelper.Hash("GeniusInfo",thisGeniusInfo,"SlotId",slotId));
            }
            else
            {
                FensaVel.UI.MMUIManager.Instance.OpenWindow("ChooseGeniusPopup", FensaVel.UI.MMUIHelper.Hash("SlotId", slotId));

            }
        }
    }
}
