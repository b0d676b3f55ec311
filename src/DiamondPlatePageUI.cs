/*
 * Diamond wheel page with reward slots, a draw counter, a price and a spinning wheel. RefreshUI
 * clears any winner marker, rebuilds the slot icons from the manager's current reward list and
 * updates the counter texts. GetReward checks remaining draws and diamonds, then picks the reward
 * up front. It places a hidden marker on the winning slot, shows the input blocker and has the
 * turntable spin. When the spin's callback runs, it charges the cost, grants the reward,
 * increments the draw count, raises an event, saves and opens a reward popup. Closing that popup
 * redraws the page.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;

public class DiamondPlatePageUI : BaseSecondPage {
    private GameObject btn_go;
    private GameObject plate;
    private UILabel label_times;
    private UILabel label_boss;
    private UILabel label_price;
    private GameObject block;

    /// <summary>
    /// Slot objects in wheel order: slot i shows the i-th reward entry, and a reward whose Id is n
    /// lands in slot n-1.
    /// </summary>
    [SerializeField]
    private GameObject[] rewards;
    [SerializeField]
    private GameObject diamondActivity;
    /// <summary>
    /// Icon prefabs, one per reward family; GenerateReward chooses among them.
    /// </summary>
    [SerializeField]
    private GameObject common;
    [SerializeField]
    private GameObject item;
    [SerializeField]
    private GameObject genius;

    /// <summary>
    /// Prefab for the winner marker. tipsObject holds the single live instance, which each refresh
    /// or new draw destroys before making another.
    /// </summary>
    [SerializeField]
    private GameObject tips;
    private GameObject tipsObject;

    public void Register(IValueChangeEvent valueChangeEvent) {
        valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
    }

    public void UnRegister(IValueChangeEvent valueChangeEvent) {
        valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
    }

    public void UIResponceOnValueChange(object oldValue, object newValue, string key) {
        if (key == "GetDiamondPlateReward") {
            if (gameObject.activeSelf) {
            }
        }
    }

    void Awake() {
        LoadContent();

        Register(UserDataEventManager.Instance);
        UIEventListener.Get(btn_go).onClick = GetReward;
        ActivityTips = @"1.活动期间，玩家可消耗钻石参与钻石转盘活动。
2.VIP等级越高，可参与的转盘活动次数越多。
3.本活动不会重置。";
    }

    /// <summary>
    /// Hides the input blocker whenever the page is shown again, so it is not stuck on from an
    /// earlier spin.
    /// </summary>
    void OnEnable() {
        block.SetActive(false);
    }

    void OnDestroy() {
        UnRegister(UserDataEventManager.Instance);
    }

    public void LoadContent() {
        btn_go = MMUIHelper.FindDeepChild(this.gameObject, "btn_go").gameObject;
        // The price label is searched only under the spin button, not the whole page.
        label_price = MMUIHelper.FindDeepChild<UILabel>(btn_go, "label_price");
        plate = MMUIHelper.FindDeepChild(this.gameObject, "plate").gameObject;
        label_times = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_times");
        label_boss = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_boss");
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");

        block = MMUIHelper.FindDeepChild(this.gameObject,"block").gameObject;
    }

    public override void RefreshUI() {
        if (tipsObject != null)
            GameObject.Destroy(tipsObject);

        RefreshReward();

        label_times.text = string.Format("你已经抽取[FFF088FF]{0}[-]次，当前特权最多{1}次", PurchaseActivityManager.Instance.CurrentPlateTime.ToString(), PurchaseActivityManager.Instance.MaxTimes.ToString());

        // Three cases: draws remaining; none remaining and the next privilege value above 7, which
        // reads as used up; otherwise the VIP level that unlocks more, so a value of 5 shows
        // "VIP5".
        if (PurchaseActivityManager.Instance.LeftTime > 0) {
            label_boss.text = "当前[FFF088FF]VIP[-]可抽取";
        }
        else if (PurchaseActivityManager.Instance.LeftTime <= 0 && PurchaseActivityManager.Instance.NextAvailablePrivilege > 7) {
            label_boss.text = "转盘次数已经用完";
        }
        else {
            label_boss.text = string.Format("[FFF088FF]VIP{0}[-]可抽取", PurchaseActivityManager.Instance.NextAvailablePrivilege.ToString());
        }
    }

    public void RefreshReward() {
        // Every slot is emptied first, so a rebuild never stacks icons from earlier refreshes.
        foreach (GameObject go in rewards) {
            go.transform.DestroyAllChildren();
        }

        List<PlateRewardInfo> rewardInfoList = PurchaseActivityManager.Instance.CurrentRewardInfoList;
        // rewardData is declared inside the loop body, so each slot's click lambda captures its
        // own entry rather than the last one.
        for (int i = 0; i < rewardInfoList.Count; i++) {
            CommonRewardData rewardData = rewardInfoList[i].Reward;
            GameObject icon = GenerateReward(rewardData);
            icon.transform.parent = rewards[i].transform;
            icon.transform.localScale = Vector3.one;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localEulerAngles = Vector3.zero;
            UIEventListener.Get(rewards[i]).onClick = (GameObject btn) => {
                RewardHelper.ShowCommonRewardTips(rewardData);
            };
        }

        label_price.text = PurchaseActivityManager.Instance.CurrentCost.ToString();
    }

    public void GetReward(GameObject btn) {
        // Remaining draws are checked before diamonds, so an exhausted player sees the count
        // message even when they have enough diamonds.
        if (PurchaseActivityManager.Instance.LeftTime <= 0) {
            MessageHelper.ShowShortMessage("次数不足！");
            return;
        }

        if (User.Me.CurHero.Diamond >= PurchaseActivityManager.Instance.CurrentCost) {
            if (tipsObject != null)
                GameObject.Destroy(tipsObject);

            // The result is decided here, before any animation; the turntable only shows a reward
            // that was already chosen.
            PlateRewardInfo reward = TurnPlateManager.Instance.GetPlateReward(PurchaseActivityManager.Instance.CurrentRewardInfoList);
            GameObject tObject = GameObject.Instantiate(tips) as GameObject;
            // Reward Ids start at 1, so Id 1 maps to rewards[0].
            tObject.transform.parent = rewards[reward.Id - 1].transform;
            tObject.transform.localScale = new Vector3(2f, 2f, 2f);
            tObject.transform.localEulerAngles = Vector3.zero;
            tObject.transform.localPosition = new Vector3(5f, -35f, 0f);
            // The marker is created hidden, attached to the winning slot, and kept in tipsObject
            // so later draws or refreshes can remove it.
            tObject.gameObject.SetActive(false);
            tObject.name = "tips";
            tipsObject = tObject;

            block.gameObject.SetActive(true);
            System.Action callback = () => {
                List<CommonRewardData> rewardList = new List<CommonRewardData>();
                RewardHelper.IsCostAvailable(UsedItemType.Diamond, PurchaseActivityManager.Instance.CurrentCost, "进行钻石转盘");
                RewardHelper.GetReward(reward.Reward);
                // The count is raised before the event and the save, so listeners and the saved
                // state both include this draw.
                PurchaseActivityManager.Instance.CurrentPlateTime++;
                UserDataEventManager.Instance.OnValueChange(null, null, "GetDiamondPlateReward");
                EDActivityManager.Instance.Save();

                rewardList.Add(reward.Reward);
                // When the popup closes, RefreshUI runs, which also destroys the winner marker.
                RewardHelper.ShowCommonRewardPopup(rewardList, () => {
                    RefreshUI();
                });
                
                block.SetActive(false);
            };

            plate.GetComponent<SceneTurntable>().ClickUIButton(reward, callback);
            // A delayed fallback hides the blocker even if the spin callback has not run yet.
            TimeHelper.StartDelayAction(() => { block.SetActive(false); }, 6);
        }
        else {
            MessageHelper.ShowShortMessage("钻石不足");
        }
    }

    /// <summary>
    /// Diamond, Gold/Honour, Item and the two genius types each get their own prefab and item
    /// script. Any other reward type returns null.
    /// </summary>
    public GameObject GenerateReward(CommonRewardData reward) {
        switch (reward.RewardType) {
            case CommonRewardType.Diamond:
                GameObject diamond = GameObject.Instantiate(diamondActivity) as GameObject;
                diamond.GetComponent<DiamondActivityItemUI>().SetThisRewardInfo(reward);
                return diamond;
            case CommonRewardType.Gold:
            case CommonRewardType.Honour:
                GameObject golden = GameObject.Instantiate(common) as GameObject;
                golden.GetComponent<CommonRewardItemUI>().SetThisRewardInfo(reward);
                return golden;
            case CommonRewardType.Item:
                GameObject itemObj = GameObject.Instantiate(item) as GameObject;
                itemObj.GetComponent<RewardItemUI>().SetThisRewardInfo(reward);
                return itemObj;
            case CommonRewardType.GeniusFrag:
            case CommonRewardType.Genius:
                GameObject geniusObj = GameObject.Instantiate(genius) as GameObject;
                geniusObj.GetComponent<RewardGeniusItemUI>().SetThisRewardInfo(reward);
                return geniusObj;
        }
        return null;
    }

}
