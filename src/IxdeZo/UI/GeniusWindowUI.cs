/*
 * Provides the main genius window. It shows the slot widgets in GeniusList, "new" markers on the
 * handbook and get-genius buttons, and navigation to the handbook, the store and the castle. It
 * listens to two sources, both subscribed in OnInitialize and removed in OnDestroy. Fragment and
 * equip changes from the user data event manager rebuild the slots, but only while the window is
 * active. NewLogicManager events refresh the markers. Each open rebuilds the slots, refreshes the
 * markers and reports a user behavior event to ServerManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;

namespace IxdeZo.UI
{
    public class GeniusWindowUI : FensaVel.UI.MMUIBaseWindow, FensaVel.IValueChangeEventListener
    {
        GameObject btn_geniusHandBook;
        GameObject btn_getGenius;
        GameObject btn_back;
        GameObject handBook_haveNew;
        GameObject getGenius_haveNew;

        [SerializeField] GameObject[] GeniusList;

        /// <summary>
        /// Unlike UIResponceOnValueChange, this has no active check, so the markers refresh even
        /// while the window is hidden.
        /// </summary>
        public void HandleNewLogicChange(string key)
        {
            if (key == "NewGeniusLogicDataChange"
                || key == "NewStoreReward")
            {
                RefreshNewLogic();
            }
        }

        private void RefreshNewLogic()
        {
            // Both markers are cleared first, so each one ends up shown exactly when its manager
            // flag is true.
            handBook_haveNew.SetActive(false);
            getGenius_haveNew.SetActive(false);

            var manager = IxdeZo.Data.NewLogicManager.Instance;

            if (manager.HaveNewGenius)
            {
                handBook_haveNew.SetActive(true);
            }

            if (manager.HasNewStoreReward)
            {
                getGenius_haveNew.SetActive(true);
            }
        }

        #region FensaVel.UI.MMUIBaseWindow overrides

        public override void LoadContent()
        {
            base.LoadContent();

            btn_back = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            btn_geniusHandBook = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_allGenius").gameObject;
            btn_getGenius = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_getGenius").gameObject;
            handBook_haveNew = FensaVel.UI.MMUIHelper.FindDeepChild(btn_geniusHandBook, "haveNew").gameObject;
            getGenius_haveNew = FensaVel.UI.MMUIHelper.FindDeepChild(btn_getGenius, "haveNew").gameObject;
            var bg = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "bg").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(IxdeZo.Data.UserDataEventManager.Instance);
            UIEventListener.Get(btn_geniusHandBook).onClick = GotoHandBookPage;
            UIEventListener.Get(btn_getGenius).onClick = GotoGetGeniusPage;
            UIEventListener.Get(btn_back).onClick = ClosePage;

            // OnDestroy removes this handler using the method group. Delegates to the same target
            // and method compare equal, so that removal matches this subscription.
            Singleton<IxdeZo.Data.NewLogicManager>.Instance.NewLogicEvent +=new IxdeZo.Data.NewLogicManager.NewLogicEventHandler(HandleNewLogicChange);
        }

        public override void OnWindowOpen(Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            SetGeniusList();
            RefreshNewLogic();
            MonoSingleton<ServerManager>.Instance.UserBehavior("打开菜单", "天赋");
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(IxdeZo.Data.UserDataEventManager.Instance);
            Singleton<IxdeZo.Data.NewLogicManager>.Instance.NewLogicEvent -= HandleNewLogicChange;
        }

        #endregion

        #region IValueChangeEventListener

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
            if (gameObject.activeSelf)
            {
                if (key == "GeFragChange"
                    || key == "UnEquipGenius"
                    || key == "EquipGenius")
                {
                    SetGeniusList();
                }
            }
        }

        #endregion

        public void SetGeniusList()
        {
            // Slot ids are keyed from 1, which is why widget i reads key i + 1.
            Dictionary<int, GeniusInfo> geniusInfos = User.Me.CurHero.GeniusSlotInfo;
            List<string> EmptyDesList = GetEmptyDesList();

            // Every widget first becomes locked and gets a description. GetEmptyDesList always
            // returns six entries, so GeniusList can hold at most six widgets.
            for (int i = 0; i < GeniusList.Length; ++i)
            {
                GeniusList[i].GetComponent<SelectGeniusUI>().SetLocked();
                GeniusList[i].GetComponent<SelectGeniusUI>().SetEmptyDes(EmptyDesList[i]);
            }

            // Only the first UnlockedGeniusNum widgets switch to the unlocked page. With 3
            // unlocked, widgets 0–2 read keys 1–3. Those keys must exist, and a null value shows
            // as an empty slot.
            for (int i = 0; i < User.Me.CurHero.UnlockedGeniusNum; ++i)
            {
                GeniusList[i].GetComponent<SelectGeniusUI>().SetGeniusInfo(geniusInfos[i + 1], i + 1);
            }
        }

        /// <summary>
        /// Descriptions whose condition is already met come first and unmet ones follow, each group
        /// in declared order. With MaxStage 70 and UpgradeLevel 1, the first group holds the 20 and
        /// 60 stage texts and the first-upgrade text. The second group holds the 120 stage text and
        /// the second- and third-upgrade texts.
        /// </summary>
        private List<string> GetEmptyDesList()
        {
            List<string> firstPart = new List<string>();
            List<string> secondPart = new List<string>();

            (Singleton<GameStatisticsData>.Instance.MaxStage >= 20 ? firstPart : secondPart).Add("通过20关解锁槽位");
            (Singleton<GameStatisticsData>.Instance.MaxStage >= 60 ? firstPart : secondPart).Add("通过63关解锁槽位");
            (Singleton<GameStatisticsData>.Instance.MaxStage >= 120 ? firstPart : secondPart).Add("通过123关解锁槽位");

            (Singleton<UpgradeManager>.Instance.UpgradeLevel >= 1 ? firstPart : secondPart).Add("进阶1次后解锁");
            (Singleton<UpgradeManager>.Instance.UpgradeLevel >= 2 ? firstPart : secondPart).Add("进阶2次后解锁");
            (Singleton<UpgradeManager>.Instance.UpgradeLevel >= 3 ? firstPart : secondPart).Add("进阶3次后解锁");

            List<string> des = new List<string>();

            foreach (string i in firstPart)
            {
                des.Add(i);
            }

            foreach (string i in secondPart)
            {
                des.Add(i);
            }

            return des;
        }

        void GotoHandBookPage(GameObject button)
        {
            FensaVel.UI.MMUIManager.Instance.OpenWindow("GeniusHandBookWindow");
        }

        void GotoGetGeniusPage(GameObject button)
        {
            FensaVel.UI.MMUIManager.Instance.OpenWindow("StoreWindow", FensaVel.UI.MMUIHelper.Hash("Page", "Genius", "Source", "GeniusWindow"));
        }

        public void ClosePage(GameObject btn)
        {
            // Closing first and then opening the castle means this window is never left open
            // behind it.
            FensaVel.UI.MMUIManager.Instance.CloseWindow("GeniusWindow");
            FensaVel.UI.MMUIManager.Instance.OpenWindow("CastleWindow");
        }
    }
}
