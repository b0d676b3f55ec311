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
            StringBuilder builder = new StringBuilder();
            foreach (CommonRewardData reward in (List<CommonRewardData>)hash["RewardList"])
            {
                builder.AppendLine(reward.ToString());
            }
            label_rewards.text = builder.ToString().TrimEnd();
            float showTime = (float)hash["ShowTime"];
            if (showTime > 0)
            {
                TimeHelper.StartDelayAction(() => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName), showTime);
            }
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
