/*
 * Lists rewards in a popup and can close it on a timer. OnWindowOpen keeps the CallBack from the
 * open hash and writes one line per reward with RewardLines. For a positive ShowTime it also
 * schedules a close through TimeHelper. OnWindowClose then runs the kept callback once.
 * RewardLines is public and static, so other code can format a reward list without an open window.
 */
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
        /// <summary>
        /// Holds the callback between open and close. It is cleared before it runs, so each open
        /// calls it at most once.
        /// </summary>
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
            // The as cast yields null when CallBack is absent or of another type, and closing then
            // runs nothing.
            callBack = hash["CallBack"] as Action;
            label_rewards.text = RewardLines((List<CommonRewardData>)hash["RewardList"]);
            // ShowTime must be stored as a boxed float, because unboxing a missing key or a boxed
            // int throws. A value of 0 or below leaves the popup open until the button closes it.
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
                builder.AppendLine(RewardLine(reward));
            }
            // AppendLine leaves a newline after the last reward, and TrimEnd removes it. An empty
            // list gives an empty string.
            return builder.ToString().TrimEnd();
        }

        /// <summary>
        /// One reward, e.g. "1000公会币" or "1个掠夺"; CommonRewardData.ToString, written for the
        /// growth fund, names the other kinds.
        /// </summary>
        static string RewardLine(CommonRewardData reward)
        {
            // Counted kinds put the amount first, so a jewel reward of Value 3 reads as 3, then 个,
            // then the jewel's name. Equipment and fashions show only their name.
            switch (reward.RewardType)
            {
                case CommonRewardType.Genius:
                    return reward.Value + "个" + reward.Genius.Name;
                case CommonRewardType.GuildGold:
                    return reward.Value + "公会币";
                case CommonRewardType.Melten:
                    return reward.Value + "熔炼值";
                case CommonRewardType.Jewel:
                    return reward.Value + "个" + reward.jewel.Name;
                case CommonRewardType.Equip:
                    return reward.Equip.Name;
                case CommonRewardType.Fashion:
                    return reward.fashion.FaName;
                case CommonRewardType.FashionReward:
                    // For a FashionReward, the line shows the name of the fashion that
                    // FashionManager finds for the reward id.
                    return FashionManager.Instance.GetFashionByRewardId(reward.FashionReward.RewardId).FaName;
                default:
                    return reward.ToString();
            }
        }

        public override void OnWindowClose(Hashtable hash)
        {
            base.OnWindowClose(hash);
            if (callBack != null)
            {
                // The field is copied and cleared before the call. If the callback opens this
                // popup again, the new callback it sets is then not wiped afterwards.
                Action call = callBack;
                callBack = null;
                call();
            }
        }
    }
}
