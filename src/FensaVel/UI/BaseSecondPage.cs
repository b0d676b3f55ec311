/*
 * Base for secondary activity pages. SetActivityInfo wires the help button to show ActivityTips
 * and fills the time label from the activity's dates, and RefreshUI is an empty hook for
 * subclasses.
 */
using UnityEngine;
using IxdeZo;
using IxdeZo.Data;
using System;
using FensaVel.UI;
using FensaVel;

namespace FensaVel.UI
{
    public abstract class BaseSecondPage : MonoBehaviour
    {
        /// <summary>
        /// Never assigned here, so a subclass must set it before SetActivityInfo runs with a
        /// non-null activity.
        /// </summary>
        protected UILabel label_timecount;
        protected GameObject btn_help;
        protected string ActivityTips = "这是活动规则";

        public virtual void RefreshUI()
        {

        }

        public virtual void SetActivityInfo(ActivityInfo activity)
        {
            if (activity == null)
            {
                return;
            }

            btn_help = MMUIHelper.FindDeepChild(this.gameObject, "btn_help").gameObject;
            UIEventListener.Get(btn_help).onClick = (go) =>
            {
                MessageHelper.ShowNormalText(ActivityTips, "活动规则");
            };

            if (activity.BeginDate <= new System.DateTime(1000, 01, 01))
            {
                label_timecount.text = ("游戏运营期间");
            }
            else
            {
                // The end of the range shown is the day before EndDate.
                label_timecount.text = activity.BeginDate.ToString("yyyy/MM/dd") + "-" + activity.EndDate.AddDays(-1).ToString("yyyy/MM/dd");
            }
        }
    }
}
