/*
 * One page class serves six double-reward and discount activities, selected by the public
 * CurrentType. SetActivityInfo writes the date-range label. RefreshUI fills the title, description
 * and button text for the current type and rebinds the go button to that feature's window, which
 * also closes "EDActivityPopup". It then copies the description into the rules text and wires the
 * help button to show it.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using System;
using IxdeZo.UI;
using IxdeZo.Data;
using FensaVel.Guider;

public class DoublePageUI : BaseSecondPage {
    /// <summary>
    /// Set from outside before RefreshUI runs. A value with no matching case leaves the labels as
    /// they were, and the go button is not rebound by that call.
    /// </summary>
    public DoubleActivityType CurrentType;

    private UILabel label_title;
    private UILabel label_content;
    private UILabel label_btn;
    private GameObject btn_go;

    void Awake() {
        LoadContent();
    }

    void LoadContent() {
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");
        label_title = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_title");
        label_content = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_content");
        label_btn = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_btn");
        btn_go = MMUIHelper.FindDeepChild(this.gameObject, "btn_go").gameObject;
    }

    /// <summary>
    /// A null activity leaves the label unchanged. The label shows the day before EndDate as the
    /// final date.
    /// </summary>
    public override void SetActivityInfo(ActivityInfo activity) {
        if (activity == null) return;
        // A BeginDate no later than this threshold counts as "no fixed period," and the label
        // shows running for the whole game's operation.
        if (activity.BeginDate <= new System.DateTime(1000, 1, 1)) {
            label_timecount.text = "游戏运营期间";
        }
        else {
            label_timecount.text = activity.BeginDate.ToString("MM月dd日") + "到" + activity.EndDate.AddDays(-1).ToString("MM月dd日");
        }
    }

    public override void RefreshUI() {
        switch (CurrentType) {
            case DoubleActivityType.DoubleDungeon:
                label_title.text = "地牢翻倍";
                label_content.text = "活动期间，地牢免费次数翻倍。";
                label_btn.text = "前往地牢";
                // Assigning onClick replaces the previous handler, so calling RefreshUI again with
                // a different type does not stack handlers.
                UIEventListener.Get(btn_go).onClick = (GameObject go) => {
                    JumpHelper.JumpTo("DungeonWindow");
                    MMUIManager.Instance.CloseWindow("EDActivityPopup");
                };
                break;
            case DoubleActivityType.DoubleSecret:
                label_title.text = "秘境翻倍";
                label_content.text = "活动期间，组队秘境获得的奖励翻倍。";
                label_btn.text = "前往秘境";
                UIEventListener.Get(btn_go).onClick = (GameObject go) => {
                    JumpHelper.JumpTo("TeamWindow");
                    MMUIManager.Instance.CloseWindow("EDActivityPopup");
                };
                break;
            case DoubleActivityType.DoublePvp:
                label_title.text = "竞技场翻倍";
                label_content.text = "活动期间，竞技场免费次数翻倍。";
                label_btn.text = "前往竞技";
                UIEventListener.Get(btn_go).onClick = (GameObject go) => {
                    JumpHelper.JumpTo("PvpWindow");
                    MMUIManager.Instance.CloseWindow("EDActivityPopup");
                };
                break;
            case DoubleActivityType.GeniusDiscount:
                label_title.text = "天赋折扣";
                // The discount factor times ten is shown as a Chinese "折" figure, so 0.5 becomes
                // "5".
                label_content.text = string.Format("活动期间，天赋十连抽消耗的钻石{0}折。", (EDActivityManager.Instance.GeniusDiscount * 10).ToString());
                label_btn.text = "前往抽取";
                UIEventListener.Get(btn_go).onClick = (GameObject go) => {
                    // Opens the store only once the genius module is unlocked. Otherwise it shows
                    // a message and keeps the popup open.
                    if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Genius)) {
                        MMUIManager.Instance.OpenWindow("StoreWindow", MMUIHelper.Hash("Page", "Genius"));
                        MMUIManager.Instance.CloseWindow("EDActivityPopup");
                    }
                    else {
                        MessageHelper.ShowShortMessage("天赋尚未开启！");
                    }
                };
                break;
            case DoubleActivityType.PetDiscount:
                label_title.text = "宠物折扣";
                label_content.text = string.Format("活动期间，宠物十连抽消耗的钻石{0}折。", (EDActivityManager.Instance.PetDiscount * 10).ToString());
                label_btn.text = "前往抽取";
                UIEventListener.Get(btn_go).onClick = (GameObject go) => {
                    // The same unlock gate as the genius case, checked against the pet module.
                    if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.PetCommon)) {
                        MMUIManager.Instance.OpenWindow("StoreWindow", MMUIHelper.Hash("Page", "Pet"));
                        MMUIManager.Instance.CloseWindow("EDActivityPopup");
                    }
                    else {
                        MessageHelper.ShowShortMessage("宠物尚未开启！");
                    }
                };
                break;
            case DoubleActivityType.MakeDiscount:
                label_title.text = "打造折扣";
                label_content.text = string.Format("活动期间，打造消耗的熔炼值{0}折。", (EDActivityManager.Instance.MakeDiscount * 10).ToString());
                label_btn.text = "前往打造";
                UIEventListener.Get(btn_go).onClick = (GameObject go) => {
                    MMUIManager.Instance.OpenWindow("MeltWindow", MMUIHelper.Hash("SelectPage", "Make"));
                    MMUIManager.Instance.CloseWindow("EDActivityPopup");
                };
                break;
        }

        // The rules dialog reuses the description just chosen, so the two texts always match the
        // current type.
        ActivityTips = label_content.text;
        // The help button is found again on each refresh, and its handler shows whatever
        // ActivityTips holds when clicked.
        btn_help = MMUIHelper.FindDeepChild(this.gameObject, "btn_help").gameObject;
        UIEventListener.Get(btn_help).onClick = (GameObject go) => {
            MessageHelper.ShowNormalText(ActivityTips, "活动规则");
        };
    }
}
