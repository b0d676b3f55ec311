/*
 * Lists the daily recharge reward entries in a recycling scroll view. Awake finds the widgets,
 * subscribes to user-data change events and sets the rules text, and OnDestroy unsubscribes. A
 * change event with one of four reward or purchase keys rebuilds the list, but only while this
 * page is active. The rebuild wraps each daily diamond entry from the purchase manager as item
 * data. The scroll view then calls back for each item widget to bind a SingleActivityItemUI.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using System.Collections.Generic;
using IxdeZo.UI;
using IxdeZo.Data;

public class DailyDiamondPageUI : BaseSecondPage {

    private UITexture announcement;

    private LoopScrollView contentPanel;

    public void Register(IValueChangeEvent valueChangeEvent) {
        valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
    }

    public void UnRegister(IValueChangeEvent valueChangeEvent) {
        valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
    }

    /// <summary>
    /// Events with any other key are ignored, and an inactive page skips the redraw entirely.
    /// </summary>
    public void UIResponceOnValueChange(object oldValue, object newValue, string key) {
        if (key == "GetActivityReward" || key == "purchaseDiamond" || key == "purchaseMonthCard" || key == "purchaseUltraCard") {
            if (gameObject.activeSelf)
                RefreshUI();
        }
    }

    void LoadContent() {
        announcement = MMUIHelper.FindDeepChild<UITexture>(this.gameObject, "announcement");
        contentPanel = MMUIHelper.FindDeepChild<LoopScrollView>(this.gameObject, "contentPanel");
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");
    }

    public void Awake() {
        LoadContent();

        Register(UserDataEventManager.Instance);
        ActivityTips = @"1.活动期间每天充值达到6元即可获得丰厚奖励。
2.本活动每天重置。";
    }

    /// <summary>
    /// This matches the subscription in Awake, so the singleton event source no longer holds a
    /// delegate to a destroyed page.
    /// </summary>
    public void OnDestroy() {
        UnRegister(UserDataEventManager.Instance);
    }

    public override void RefreshUI() {
        RefreshActivity();
    }

    public void RefreshActivity() {
        List<LoopItemData> lloopitem = new List<LoopItemData>();
        List<BaseActivityInfo> dataList = new List<BaseActivityInfo>();

        // No sort is applied, so entries appear in the dictionary's enumeration order.
        foreach (DailyDiamondActivityInfo info in PurchaseActivityManager.Instance.DailyDiamondList.Values) {
            dataList.Add(info);
        }

        for (int i = 0; i < dataList.Count; i++) {
            SingleActivityItemUI.ActivityItemData itemdata = new SingleActivityItemUI.ActivityItemData(dataList[i]);
            lloopitem.Add(itemdata);
        }

        contentPanel.CommonInitOrReset(lloopitem, OnInitFriendslData);
    }

    /// <summary>
    /// Casts the generic item data back to the activity wrapper and binds it with this page's
    /// category label "每日消费".
    /// </summary>
    private void OnInitFriendslData(LoopItemObject activity, LoopItemData itemData) {
        SingleActivityItemUI.ActivityItemData data = itemData as SingleActivityItemUI.ActivityItemData;
        SingleActivityItemUI singleActivity = activity.widget.GetComponent<SingleActivityItemUI>();
        singleActivity.SetThisActivity(data.thisActivity, "每日消费");
    }
}
