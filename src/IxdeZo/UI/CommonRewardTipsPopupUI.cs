/*
 * Shows the text of a single reward. The text comes from CommonRewardData.ToString for the Reward
 * entry of the open hash, and the close button shuts the popup by its own key.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Tells what one reward (Reward) is, e.g. a sign-in day's prize tapped before its day.
    /// </summary>
    public class CommonRewardTipsPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        UILabel label_reward;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_reward = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_reward");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The direct cast requires Reward to hold a CommonRewardData. Unlike RewardLines, no
            // reward type gets its own wording here.
            label_reward.text = ((CommonRewardData)hash["Reward"]).ToString();
        }
    }
}
