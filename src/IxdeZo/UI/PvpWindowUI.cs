/*
 * Shows the arena page and the number of challenges left today, and keeps both current from
 * user-data events. OnInitialize subscribes UIResponceOnValueChange to UserDataEventManager and
 * wires the refresh and close buttons. The refresh button only asks PvpManager for a new list; the
 * redraw happens when the "refreshPvpList" key arrives. RefreshUI redraws the ArenaPageUI and
 * rebuilds the count label from DailyDataManager.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The arena (opened by PvpManager on the enterPvp reply): the arena page with three
    /// opponents, the player's own row and rank rewards, the challenges left today and a refresh
    /// of the opponents.
    /// </summary>
    public class PvpWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        ArenaPageUI arenaPage;
        GameObject btn_refresh;
        GameObject btn_close;
        UILabel label_leftTimes;

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // Events that reach a hidden window are dropped. OnWindowOpen redraws on every open,
            // so nothing missed while the window was hidden stays on screen.
            if (gameObject.activeSelf && (key == "enterPvp" || key == "refreshPvpList" || key == "endPvp"))
            {
                RefreshUI();
            }
        }

        public override void LoadContent()
        {
            arenaPage = MMUIHelper.FindDeepChild<ArenaPageUI>(gameObject, "arenaPage");
            btn_refresh = MMUIHelper.FindDeepChild(gameObject, "btn_refresh").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_leftTimes = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_leftTimes");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(Singleton<UserDataEventManager>.Instance);
            UIEventListener.Get(btn_refresh).onClick = go => Singleton<PvpManager>.Instance.RefreshPvpList();
            UIEventListener.Get(btn_close).onClick = go => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        void RefreshUI()
        {
            arenaPage.RefreshUI();
            // The count is read fresh on each redraw, so after any of the three keys the label
            // follows whatever DailyDataManager holds at that moment.
            label_leftTimes.text = "剩余挑战次数： " + Singleton<DailyDataManager>.Instance.LeftPvpRushTime;
        }
    }
}
