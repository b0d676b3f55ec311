/*
 * Growth-fund page with a purchase button, a price and a list of reward entries. Awake caches the
 * widgets, subscribes to user-data change events and wires the purchase button to the fund
 * manager. Reward, fund-purchase and level-up events trigger a redraw, but only while this page is
 * active and the "EDActivityPopup" window is open. RefreshUI switches between the buy and bought
 * buttons using the manager's purchase flag and shows the price. It then rebuilds the scroll list
 * from every fund entry, sorted before display.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using System.Collections.Generic;
using IxdeZo.UI;
using IxdeZo.Data;

public class DevelopFundPageUI : BaseSecondPage {
    private UITexture announcement;

    private LoopScrollView contentPanel;

    private GameObject btn_purchase;

    private GameObject btn_finishPurchase;

    private UILabel label_price;

    public void Register(IValueChangeEvent valueChangeEvent) {
        valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
    }

    public void UnRegister(IValueChangeEvent valueChangeEvent) {
        valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
    }

    public void UIResponceOnValueChange(object oldValue, object newValue, string key) {
        if (key == "GetActivityReward" || key == "PurchaseDevelopFund" || key == "LevelUp") {
            // Both conditions must hold. A change that arrives while the popup is closed or this
            // page is hidden does not redraw anything.
            if (gameObject.activeSelf && MMUIManager.Instance.IsWindowOpen("EDActivityPopup")) {
                RefreshUI();
            }
        }
    }

    void LoadContent() {
        announcement = MMUIHelper.FindDeepChild<UITexture>(this.gameObject, "announcement");
        contentPanel = MMUIHelper.FindDeepChild<LoopScrollView>(this.gameObject, "contentPanel");
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");
        btn_purchase = MMUIHelper.FindDeepChild(this.gameObject, "btn_purchase").gameObject;
        label_price = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_price");
        btn_finishPurchase = MMUIHelper.FindDeepChild(this.gameObject, "btn_finishPurchase").gameObject;
    }

    public void Awake() {
        LoadContent();

        Register(UserDataEventManager.Instance);
        // The click only asks the manager to buy. This page is not redrawn here; it updates when a
        // matching key reaches the change handler.
        UIEventListener.Get(btn_purchase).onClick = (GameObject go) => {
            DevelopFundManager.Instance.PurchaseFund();
        };

        ActivityTips = @"1.VIP2以上的玩家可购买成长基金。
2.等级达到指定要求即可获得对应奖励。";
    }

    public void OnDestroy() {
        UnRegister(UserDataEventManager.Instance);
    }

    public override void RefreshUI() {
        // The two buttons take opposite values of the same flag, so exactly one shows: buy when
        // not yet purchased, finished when purchased.
        btn_purchase.SetActive(!DevelopFundManager.Instance.IsFundPurchase);
        btn_finishPurchase.SetActive(DevelopFundManager.Instance.IsFundPurchase);
        label_price.text = DevelopFundManager.Instance.FundPrice.ToString();

        RefreshActivity();
    }

    public void RefreshActivity() {
        List<LoopItemData> lloopitem = new List<LoopItemData>();
        List<BaseActivityInfo> dataList = new List<BaseActivityInfo>();

        foreach (DevelopFundInfo info in DevelopFundManager.Instance.AllDevelopFundInfo.Values) {
            dataList.Add(info);
        }

        // Sorting with ActivityComparator happens before wrapping, so the on-screen order follows
        // that comparer rather than dictionary order.
        dataList.Sort(new ActivityComparator<BaseActivityInfo>());
        for (int i = 0; i < dataList.Count; i++) {
            SingleActivityItemUI.ActivityItemData itemdata = new SingleActivityItemUI.ActivityItemData(dataList[i]);
            lloopitem.Add(itemdata);
        }

        contentPanel.CommonInitOrReset(lloopitem, OnInitFriendslData);
    }

    /// <summary>
    /// Same binding as the other list pages, but labelled with this page's category "成长基金".
    /// </summary>
    private void OnInitFriendslData(LoopItemObject activity, LoopItemData itemData) {
        SingleActivityItemUI.ActivityItemData data = itemData as SingleActivityItemUI.ActivityItemData;
        SingleActivityItemUI singleActivity = activity.widget.GetComponent<SingleActivityItemUI>();
        singleActivity.SetThisActivity(data.thisActivity, "成长基金");
    }
}
