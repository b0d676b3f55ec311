/*
 * Shows the four talent draw buttons with their prices and free states, plus the hero's gold and
 * diamonds, and runs a draw when its cost can be paid. Awake finds the widgets, subscribes to
 * UserDataEventManager and wires each button to a cost check, the draw on GeniusStoreManager, and
 * ShowRewards. OnDestroy removes the subscription. RefreshUI runs on enable, after each draw, and
 * on the currency and draw-count changes it listens for.
 */
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The talent draw page of StoreWindow: silver draws paid in gold, gold draws paid in diamonds
    /// (the day's free single and the first free ten-pull aside). GeniusStoreManager only draws,
    /// so this page takes the price.
    /// </summary>
    public class GeniusStorePageUI : MonoBehaviour, IValueChangeEventListener
    {
        GameObject btn_back;
        GameObject btn_silverOnce;
        GameObject btn_silverTence;
        GameObject btn_goldOnce;
        GameObject btn_goldTence;
        UILabel label_silverOncePrice;
        UILabel label_silverTencePrice;
        UILabel label_goldOncePrice;
        UILabel label_goldTencePrice;
        UILabel label_goldLeftTimes;
        GameObject discount;
        UILabel label_gold;
        UILabel label_diamond;

        /// <summary>
        /// Each Register adds one subscription, and OnDestroy removes it through UnRegister so the
        /// handler is not left on the event.
        /// </summary>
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
            // Changes that arrive while the page is inactive are skipped; OnEnable redraws the
            // page when it is shown again.
            if (gameObject.activeSelf)
            {
                // Only currency and draw changes redraw the page; every other key is ignored.
                if (key == "Gold" || key == "Diamond" || key == "GoldOnce" || key == "GoldTence" || key == "SilverOnce" || key == "SilverTence")
                {
                    RefreshUI();
                }
            }
        }

        void Awake()
        {
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            btn_silverOnce = MMUIHelper.FindDeepChild(gameObject, "btn_silverOnce").gameObject;
            btn_silverTence = MMUIHelper.FindDeepChild(gameObject, "btn_silverTence").gameObject;
            btn_goldOnce = MMUIHelper.FindDeepChild(gameObject, "btn_goldOnce").gameObject;
            btn_goldTence = MMUIHelper.FindDeepChild(gameObject, "btn_goldTence").gameObject;
            label_silverOncePrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_silverOncePrice");
            label_silverTencePrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_silverTencePrice");
            label_goldOncePrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_goldOncePrice");
            label_goldTencePrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_goldTencePrice");
            label_goldLeftTimes = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_goldLeftTimes");
            discount = MMUIHelper.FindDeepChild(gameObject, "discount").gameObject;
            label_gold = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_gold");
            label_diamond = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_diamond");
            // The page subscribes once in Awake; this pairs with the single UnRegister in
            // OnDestroy.
            Register(UserDataEventManager.Instance);

            UIEventListener.Get(btn_silverOnce).onClick = go =>
            {
                // The draw and the reward popup run only when IsCostAvailable returns true for the
                // gold price.
                if (RewardHelper.IsCostAvailable(UsedItemType.Gold, GeniusStoreManager.Instance.SilverOncePrice, "天赋银币单抽"))
                {
                    GeniusStoreManager.Instance.SilverOnce();
                    ShowRewards();
                }
            };
            UIEventListener.Get(btn_silverTence).onClick = go =>
            {
                if (RewardHelper.IsCostAvailable(UsedItemType.Gold, GeniusStoreManager.Instance.SilverTencePrice, "天赋银币十连"))
                {
                    GeniusStoreManager.Instance.SilverTence();
                    ShowRewards();
                }
            };
            UIEventListener.Get(btn_goldOnce).onClick = go =>
            {
                // GoldOnce itself spends the day's free draw.
                if (GeniusStoreManager.Instance.IsTodayFree || RewardHelper.IsCostAvailable(UsedItemType.Diamond, GeniusStoreManager.Instance.GoldOncePrice, "天赋钻石单抽"))
                {
                    GeniusStoreManager.Instance.GoldOnce();
                    ShowRewards();
                }
            };
            UIEventListener.Get(btn_goldTence).onClick = go =>
            {
                // The first gold ten-pull is free.
                if (!GeniusStoreManager.Instance.IsTenFreeGet)
                {
                    // The free pull is marked as taken before drawing, so the next press goes
                    // through the diamond check and RefreshUI shows the price.
                    GeniusStoreManager.Instance.IsTenFreeGet = true;
                    GeniusStoreManager.Instance.GoldTence();
                    ShowRewards();
                }
                else if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, GeniusStoreManager.Instance.GoldTencePrice, "天赋钻石十连"))
                {
                    GeniusStoreManager.Instance.GoldTence();
                    ShowRewards();
                }
            };
            UIEventListener.Get(btn_back).onClick = go =>
            {
                MMUIManager.Instance.CloseWindow("StoreWindow");
                // With no source window recorded, back leads to CastleWindow.
                if (string.IsNullOrEmpty(StoreWindowUI.sourceWindowKey))
                {
                    MMUIManager.Instance.OpenWindow("CastleWindow");
                }
                else
                {
                    MMUIManager.Instance.OpenWindow(StoreWindowUI.sourceWindowKey);
                    // The key is cleared after use, so a later visit with no source returns to
                    // CastleWindow.
                    StoreWindowUI.sourceWindowKey = string.Empty;
                }
            };
        }

        void OnEnable()
        {
            RefreshUI();
        }

        void OnDestroy()
        {
            UnRegister(UserDataEventManager.Instance);
        }

        void ShowRewards()
        {
            // Reads CurrentRewardList straight after the draw call, then redraws prices and
            // currencies.
            RewardHelper.ShowCommonRewardPopup(GeniusStoreManager.Instance.CurrentRewardList);
            RefreshUI();
        }

        public void RefreshUI()
        {
            label_silverOncePrice.text = GeniusStoreManager.Instance.SilverOncePrice.ToString();
            label_silverTencePrice.text = GeniusStoreManager.Instance.SilverTencePrice.ToString();
            // While IsTodayFree is set, the single gold draw reads as free instead of showing its
            // price.
            label_goldOncePrice.text = GeniusStoreManager.Instance.IsTodayFree ? "免费" : GeniusStoreManager.Instance.GoldOncePrice.ToString();
            // The flag reads the other way from the line above: the ten-pull shows "free" while
            // IsTenFreeGet is false and its price once it is true.
            label_goldTencePrice.text = GeniusStoreManager.Instance.IsTenFreeGet ? GeniusStoreManager.Instance.GoldTencePrice.ToString() : "免费";
            label_goldLeftTimes.text = GeniusStoreManager.Instance.GoldLeftTimes.ToString();
            discount.SetActive(EDActivityManager.Instance.IsInGeniusActivity);
            // The cast to int drops any fraction of the gold value.
            label_gold.text = ((int)User.Me.CurHero.Gold).ToString();
            label_diamond.text = User.Me.CurHero.Diamond.ToString();
        }
    }
}
