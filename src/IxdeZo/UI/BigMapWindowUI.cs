/*
 * Lists the stages the hero has reached as items cloned from a hidden template, marks the focus
 * stage, and wires a sweep button on each stage below the best. The list is rebuilt from scratch
 * on open, and again whenever a stage rush or a purchase of rush times is reported while the
 * window is active. The label shows the daily rush times left.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The stage map: the stages up to the hero's best, the one of "FocusID" marked (where a
    /// talent's fragment or an item drops); a cleared stage is swept as in FastFightPopup.
    /// </summary>
    public class BigMapWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject btn_close;
        UILabel label_rushTimes;
        Transform grid;
        GameObject stageItem;
        int focusId;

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
            // Ignored while the window is hidden, since the next OnWindowOpen rebuilds the list
            // anyway.
            if (gameObject.activeSelf && (key == "RushStage" || key == "purchaseTimeSuccess"))
            {
                RefreshUI();
            }
        }

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_rushTimes = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rushTimes");
            grid = MMUIHelper.FindDeepChild(gameObject, "grid");
            stageItem = MMUIHelper.FindDeepChild(gameObject, "stageItem").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The template is hidden so that only its clones show; each clone is activated below.
            stageItem.SetActive(false);
            Register(Singleton<StageDataEventManager>.Instance);
            Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_close).onClick = go => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnDestroy()
        {
            UnRegister(Singleton<StageDataEventManager>.Instance);
            UnRegister(UserDataEventManager.Instance);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Defaults to 0 when no FocusID is passed, so no item is marked unless a stage has ID
            // 0.
            focusId = hash.ContainsKey("FocusID") ? (int)hash["FocusID"] : 0;
            RefreshUI();
        }

        void RefreshUI()
        {
            int best = User.Me.CurHero.CurMaxStage;
            label_rushTimes.text = Singleton<DailyDataManager>.Instance.LeftStageRushTime.ToString();
            // Old items are destroyed first, so each refresh rebuilds the grid completely.
            MMUIHelper.DestroyAllChildren(grid);
            foreach (StageInfo info in Singleton<StageManager>.Instance.StageInfoList)
            {
                // Copied into a local so that each rush lambda captures its own stage rather than
                // a shared loop variable.
                StageInfo stage = info;
                if (stage.ID > best)
                {
                    continue;
                }
                GameObject go = (GameObject)Object.Instantiate(stageItem);
                go.name = "stageItem" + stage.ID;
                go.transform.parent = grid;
                go.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(go, "label_name").text = "第" + stage.ID + "关 " + stage.Name;
                MMUIHelper.FindDeepChild(go, "focus").gameObject.SetActive(stage.ID == focusId);
                GameObject btn_rush = MMUIHelper.FindDeepChild(go, "btn_rush").gameObject;
                // With a best of 5, stages with IDs up to 5 are listed and those below 5 get a
                // rush button. The best stage itself is shown without one.
                btn_rush.SetActive(stage.ID < best);
                UIEventListener.Get(btn_rush).onClick = go2 => FastFightPopupUI.RushStage(stage);
            }
        }
    }
}
