using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Shows the rewards just gained (RewardList), one a line. A ShowTime above zero closes it
    /// after that many seconds; CallBack runs when it closes.
    /// </summary>
    public class CommonRewardPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        UILabel label_rewards;
        Action callBack;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_rewards = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rewards");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            callBack = hash["CallBack"] as Action;
            label_rewards.text = RewardLines((List<CommonRewardData>)hash["RewardList"]);
            float showTime = (float)hash["ShowTime"];
            if (showTime > 0)
            {
                TimeHelper.StartDelayAction(() => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName), showTime);
            }
        }

        /// <summary>The rewards, a line each (the reward popups of pets show theirs the same way).</summary>
        public static string RewardLines(List<CommonRewardData> rewards)
        {
            StringBuilder builder = new StringBuilder();
            foreach (CommonRewardData reward in rewards)
            {
                builder.AppendLine(reward.ToString());
            }
            return builder.ToString().TrimEnd();
        }

        public override void OnWindowClose(Hashtable hash)
        {
            base.OnWindowClose(hash);
            if (callBack != null)
            {
                Action call = callBack;
                callBack = null;
                call();
            }
        }
    }
}
