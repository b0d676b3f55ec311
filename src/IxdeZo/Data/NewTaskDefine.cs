/*
 * Declares the config, save and runtime types for several time-limited activities. TimeLimitedGift
 * is built from a config row, counts purchases against a cap, and checks card or privilege
 * requirements before charging diamonds. The ActivityInfo subclasses keep no version themselves:
 * each reads and writes its ActivityVersion on a field of TimeLimitedGiftManager. The
 * BaseActivityInfo subclasses add resets that clear the received flag so a reward can be claimed
 * again. CommonTimeLimitedSaveClass is a plain holder for shared totals and version numbers.
 */
using System;
using System.Collections.Generic;
using LitJson;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.Data
{
    #region 活动限时礼包

    /// <summary>
    /// Config row for a time-limited gift. RewardType and NeedType hold enum member names, which
    /// are parsed when a TimeLimitedGift is built.
    /// </summary>
    [Serializable]
    public class TimeLimitedGiftData
    {
        public int ID;
        public string ActivityName;
        public int Price;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
        public string NeedType;
        public int NeededNum;
        public string Discount;
        public int MaxPurchaseNum;
    }

    /// <summary>
    /// Persisted purchase count, matched back to a gift by ID.
    /// </summary>
    public class TimeLimitedGiftSaveData
    {
        public int ID;
        public int CurrentPurchaseNum;
    }

    /// <summary>
    /// A purchasable gift whose received state means the purchase cap has been reached.
    /// </summary>
    public class TimeLimitedGift : BaseActivityInfo
    {
        public string Discount;
        public int Price;
        public int NeedNum;
        public int MaxPurchaseNum;
        public int CurrentPurchaseNum;
 
        
        /// <summary>
        /// Enum.Parse throws when NeedType or RewardType is not a member name of its enum. Each
        /// gift has exactly one reward entry, built from the row.
        /// </summary>
        public TimeLimitedGift(TimeLimitedGiftData data)
        {
            RewardList = new List<CommonRewardData>();
            ID = data.ID;
            ActivityName = data.ActivityName;
            Price = data.Price;
            NeedNum = data.NeededNum;
            TheNeededType = (ActivityNeededType)Enum.Parse(typeof(ActivityNeededType), data.NeedType);
            Discount = data.Discount;
            MaxPurchaseNum = data.MaxPurchaseNum;
            CommonRewardData cr;
            cr = new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum);
            RewardList.Add(cr);
        }
        
        public override string ActivitySource
        {
            get
            {
                return "限时特权礼包";
            }
        }
       
        public ActivityNeededType TheNeededType { get; private set; }

        /// <summary>
        /// Clears the purchase count so the gift can be bought up to MaxPurchaseNum times again.
        /// </summary>
        public void Reset()
        {
            CurrentPurchaseNum = 0;
        }

        /// <summary>
        /// Example: with MaxPurchaseNum 3, counts 0 to 2 allow buying and 3 does not; a cap of 0
        /// makes the gift count as received from the start.
        /// </summary>
        public override bool IsReceived
        {
            get
            {
                return CurrentPurchaseNum >= MaxPurchaseNum;
            }
        }

        /// <summary>
        /// Checks run in order: the required card or privilege, then the purchase cap, then the
        /// diamond cost. A failed requirement offers to open the matching purchase window and
        /// stops. The count rises and rewards are granted only when the cost check passes.
        /// </summary>
        public override void GetReward()
        {
            switch (TheNeededType)
            {
                case ActivityNeededType.MonthCard:
                    if (!Singleton<MonthCardManager>.Instance.IsMonthCardUser)
                    {
                        Action onClickOk = delegate ()
                        {
                            Singleton<MMUIManager>.Instance.OpenWindow("MonthCardPopup");
                        };
                        
                        MessageHelper.ShowNormalMessage("非月卡用户，是否前往购买？", onClickOk);
                        return;
                    }
                    break;
                case ActivityNeededType.UltraCard:
                    if (!Singleton<MonthCardManager>.Instance.IsUltraCardUser)
                    {
                        Action onClickOk = delegate ()
                        {
                            Singleton<MMUIManager>.Instance.OpenWindow("MonthCardPopup");
                        };
                        
                        MessageHelper.ShowNormalMessage("非至尊卡用户，是否前往购买？", onClickOk);
                        return;
                    }
                    break;
                case ActivityNeededType.Privilege:
                    // The privilege level is compared as an int against NeedNum. For example,
                    // NeedNum 5 with level 4 shows the prompt, while level 5 passes.
                    if ((int)Singleton<PrivilegeManager>.Instance.UserPrivilege < NeedNum)
                    {
                        Action onClickOk = delegate ()
                        {
                            Singleton<MMUIManager>.Instance.OpenWindow("EDPurchasePopup");
                        };
                        
                        MessageHelper.ShowNormalMessage("VIP等级不足，是否前往充值？", onClickOk);
                        return;
                    }
                    break;
                default:
                    break;
            }
            
            if (IsReceived)
            {
                MessageHelper.ShowShortMessage("购买次数不足！");
                return;
            }
            if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, Price, "限时礼包"))
            {
                CurrentPurchaseNum ++;

                RewardHelper.GetReward(RewardList);
                RewardHelper.RewardFigureOut("购买限时礼包", RewardList);

                RewardHelper.ShowCommonRewardPopup(RewardList, 0, 0);
            }
           
        }


        /// <summary>
        /// Captures only ID and purchase count; the other values come from config.
        /// </summary>
        public TimeLimitedGiftSaveData GetSaveData()
        {
            return new TimeLimitedGiftSaveData() { ID = ID, CurrentPurchaseNum = CurrentPurchaseNum};
        }

        /// <summary>
        /// Restores the count; the caller is expected to match data.ID to this gift.
        /// </summary>
        public void RefreshSaveData(TimeLimitedGiftSaveData data)
        {
            CurrentPurchaseNum = data.CurrentPurchaseNum;
        }

    }

    #endregion

    #region 特权礼包

    public class PrivilegeGiftInfo : ActivityInfo
    {
        /// <summary>
        /// The version lives on TimeLimitedGiftManager, so every instance of this class shares and
        /// updates one value.
        /// </summary>
        public override int ActivityVersion
        {
            get { return Singleton<TimeLimitedGiftManager>.Instance.PrivilegeGiftVersion; }
            set { Singleton<TimeLimitedGiftManager>.Instance.PrivilegeGiftVersion = value; }
        }
    }

    #endregion

    #region 限时登录礼包

    public class TimeLimitedLoginActivity : ActivityInfo
    {
        public override int ActivityVersion
        {
            get { return Singleton<TimeLimitedGiftManager>.Instance.LoginVersion; }
            set { Singleton<TimeLimitedGiftManager>.Instance.LoginVersion = value; }
        }
    }

    public class TimeLimitedLoginInfo : BaseActivityInfo
    {
        public TimeLimitedLoginInfo(EDActivityData data) : base(data)
        {
        }

        /// <summary>
        /// Clears the received flag so the login reward can be claimed again.
        /// </summary>
        public void Reset()
        {
            IsReceived = false;
        }
        
    }
    #endregion

    #region 消费活动

    public class TimeLimitedCostActivity : ActivityInfo
    {
        public override int ActivityVersion
        {
            get { return Singleton<TimeLimitedGiftManager>.Instance.CostDiamondVersion; }
            set { Singleton<TimeLimitedGiftManager>.Instance.CostDiamondVersion = value; }
        }
    }

    public class TimeLimitedConsumeInfo : BaseActivityInfo
    {
        public TimeLimitedConsumeInfo(EDActivityData data) : base(data)
        {
        }

        public override string ActivitySource
        {
            get { return "限时钻石消费返还"; }
        }

        /// <summary>
        /// Clears the received flag so the consumption reward can be claimed again.
        /// </summary>
        public void ResetCost()
        {
            IsReceived = false;
        }


        /// <summary>
        /// Uses the base reward behaviour unchanged.
        /// </summary>
        public override void GetReward()
        {
            base.GetReward();
        }

    }
    #endregion

    #region 充值活动

    public class TimeLimitedPurchaseActivity : ActivityInfo
    {
        public override int ActivityVersion
        {
            get { return Singleton<TimeLimitedGiftManager>.Instance.MoneyVersion; }
            set { Singleton<TimeLimitedGiftManager>.Instance.MoneyVersion = value; }
        }
    }

    public class TimeLimitedPurchaseInfo : BaseActivityInfo
    {
        public TimeLimitedPurchaseInfo(EDActivityData data) : base(data)
        {
        }

        /// <summary>
        /// Clears the received flag so the recharge reward can be claimed again.
        /// </summary>
        public void Reset()
        {
            IsReceived = false;
        }
    }

    #endregion

    #region 竞技母号活动

    public class TimeLimitedPvpAccoutActivity : ActivityInfo
    {
        /// <summary>
        /// Shares one version value through TimeLimitedGiftManager, as the other activities here
        /// do.
        /// </summary>
        public override int ActivityVersion
        {
            get { return Singleton<TimeLimitedGiftManager>.Instance.PvpAccountVersion; }
            set { Singleton<TimeLimitedGiftManager>.Instance.PvpAccountVersion = value; }
        }
    }
    

    #endregion

    #region 战力活动


    public class PowerRankAcitvity : ActivityInfo
    {
        public override int ActivityVersion
        {
            // Reads and writes PowerRankVersion on the manager rather than on this object.
            get { return Singleton<TimeLimitedGiftManager>.Instance.PowerRankVersion; }
            set { Singleton<TimeLimitedGiftManager>.Instance.PowerRankVersion = value; }
        }
    }
    #endregion

    #region   公用数据
    
    /// <summary>
    /// Plain save shape for running totals and one version number per activity kind; the version
    /// fields have the same names as the manager fields that the activities above read and write.
    /// </summary>
    public class CommonTimeLimitedSaveClass
    {
        public int PrivilegeGiftVersion;

        public float TotalPvpAccount;
        public int TotalLoginDays;
        public int TotalCostDiamond;
        public int TotalMoney;

        public int PvpAccountVersion;
        public int LoginVersion;
        public int CostDiamondVersion;
        public int MoneyVersion;
        public int PowerRankVersion;
        public int SumupDiamondVersion;
        public int DiamondPlateVersion;
        public int SevenDayLoginVersion;
    }
    #endregion
}
