using System.Collections;
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// Fast fight and sweep. A fast fight pays two hours' offline bonus (OfflineBonusManager) for
    /// the day's next price in diamonds, as many times a day as the VIP level allows. A sweep
    /// clears the last cleared stage again (StageManager.OnRush) for one of the day's sweeps;
    /// with none left it offers to buy more (DailyDataManager.PurchaseTimes).
    /// </summary>
    public class FastFightPopupUI : MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject btn_close;
        GameObject btn_fastFight;
        GameObject btn_rush;
        UILabel label_leftTimes;
        UILabel label_price;
        UILabel label_rushTimes;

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
            if (key == "purchaseTimeSuccess" && gameObject.activeSelf)
            {
                RefreshUI();
            }
        }

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_fastFight = MMUIHelper.FindDeepChild(gameObject, "btn_fastFight").gameObject;
            btn_rush = MMUIHelper.FindDeepChild(gameObject, "btn_rush").gameObject;
            label_leftTimes = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_leftTimes");
            label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
            label_rushTimes = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rushTimes");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
            UIEventListener.Get(btn_fastFight).onClick = FastFight;
            UIEventListener.Get(btn_rush).onClick = Rush;
            Register(UserDataEventManager.Instance);
        }

        public override void OnDestroy()
        {
            UnRegister(UserDataEventManager.Instance);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        void RefreshUI()
        {
            DailyDataManager daily = Singleton<DailyDataManager>.Instance;
            label_leftTimes.text = daily.LeftFastFightTime.ToString();
            label_price.text = Singleton<CommonData>.Instance.GetTimesDiamondPrice(Singleton<CommonData>.Instance.FastFightTimesPriceDic, daily.FastFightTime_Num).ToString();
            label_rushTimes.text = daily.LeftStageRushTime.ToString();
            btn_rush.SetActive(LastClearedStage() != null);
        }

        /// <summary>
        /// The stage before the hero's best, or null before the first clear.
        /// </summary>
        StageInfo LastClearedStage()
        {
            int id = User.Me.CurHero.CurMaxStage - 1;
            return Singleton<StageManager>.Instance.StageInfoList.Find(stage => stage.ID == id);
        }

        void FastFight(GameObject btn)
        {
            // The check takes the price; the used count is raised here.
            if (Singleton<DailyDataManager>.Instance.IsRefreshTimeAvailable(PurchaseTimesType.FastFight))
            {
                Singleton<DailyDataManager>.Instance.FastFightTime_Num++;
                Singleton<OfflineBonusManager>.Instance.GetFastFightBonus();
                RefreshUI();
            }
        }

        void Rush(GameObject btn)
        {
            RushStage(LastClearedStage());
            RefreshUI();
        }

        /// <summary>
        /// Sweeps a cleared stage for one of the day's sweeps; with none left, offers to buy more.
        /// BigMapWindow sweeps its stages the same way.
        /// </summary>
        public static void RushStage(StageInfo stage)
        {
            if (Singleton<DailyDataManager>.Instance.LeftStageRushTime > 0)
            {
                Singleton<StageManager>.Instance.OnRush(stage);
            }
            else
            {
                Singleton<DailyDataManager>.Instance.PurchaseTimes(PurchaseTimesType.Stage);
            }
        }
    }
}
