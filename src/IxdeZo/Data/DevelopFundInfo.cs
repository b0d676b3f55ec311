/*
 * Specialises an activity for the development fund. Progress reads 0 and completion stays false
 * until DevelopFundManager reports the fund as purchased, and claiming saves DevelopFundManager
 * afterwards. FundSaveClass stores whether the fund was bought.
 */
using System;

using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Data;
using Object = UnityEngine.Object;
namespace IxdeZo.Data
{
    public class DevelopFundInfo : BaseActivityInfo
    {
        public DevelopFundInfo(EDActivityData data) : base(data)
        {
        }

        /// <summary>
        /// Overrides the base getter, so SetActivitySource has no effect on this type.
        /// </summary>
        public override string ActivitySource
        {
            get { return "成长基金"; }
        }

        public override ObscuredInt CurrentValue
        {
            get
            {
                return Singleton<DevelopFundManager>.Instance.IsFundPurchase ? base.CurrentValue : (ObscuredInt)0;
            }
        }

        public override bool IsCompleted
        {
            get
            {
                return base.IsCompleted && Singleton<DevelopFundManager>.Instance.IsFundPurchase;
            }
        }

        public override void GetReward()
        {
            base.GetReward();
            // Save runs even when base.GetReward granted nothing because the activity was
            // incomplete or already claimed.
            Singleton<DevelopFundManager>.Instance.Save();
        }
    }

    //存档的成长基金的状态
    public class FundSaveClass
    {
        public bool IsFundPurchase;
    }
}
