/*
 * Defines the data shapes for activity entries. EDActivityData is one table row carrying a single
 * reward, and managers merge rows that share an ID. EDActivitySaveData keeps only an entry's
 * received flag. EDActivityCommonSaveData is the blob EDActivityManager persists, including three
 * PurchaseActivityManager values. FirstBuyInfo and SevenDayLoginInfo replace stored state with
 * values read from the managers.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using FensaVel;

namespace IxdeZo.Data
{
    [Serializable]
    public class EDActivityData
    {
        public int ID;

        public string ActivityName;

        public int TargetValue;

        public string RewardType;

        public int RewardID;

        public int RewardNum;
    }

    public class EDActivityInfo : BaseActivityInfo
    {
        public EDActivityInfo(EDActivityData data) : base(data)
        {
        }
    }

    public class EDActivitySaveData
    {
        public int ID;

        public bool IsReceived;
    }

    public class EDActivityCommonSaveData
    {
        public int ActivityDay;

        public bool IsFirstBuyGet;

        public int activityKey;
        #region  消费活动

        public int CurrentPlateTime;

        public bool DailyDiamondIsCompleted;

        public int SumDiamondTotalValue;

        #endregion
    }

    public class FirstBuyInfo : ActivityInfo
    {
        /// <summary>
        /// The activity counts as ended once EDActivityManager records that the first-buy reward
        /// was claimed.
        /// </summary>
        public override bool IsEnd
        {
            get { return Singleton<EDActivityManager>.Instance.IsFirstBuyGet; }
        }
    }

    public class SevenDayLoginInfo : ActivityInfo
    {
        /// <summary>
        /// The version is read from and written to TimeLimitedGiftManager. GetKeyFromServer's
        /// version comparison and update therefore act on that manager's value, which
        /// ResetSevenDayLogin saves.
        /// </summary>
        public override int ActivityVersion
        {
            get { return (int)Singleton<TimeLimitedGiftManager>.Instance.SevenDayLoginVersion; }
            set
            {
                Singleton<TimeLimitedGiftManager>.Instance.SevenDayLoginVersion = value;
            }
        }

        public override bool IsEnd
        {
            // The activity ends only when every seven-day entry has been received. An empty
            // dictionary counts as ended.
            get
            {
                foreach (var value in Singleton<EDActivityManager>.Instance.SevenDayLogInActivityDic)
                {
                    if (!value.Value.IsReceived)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }
}
