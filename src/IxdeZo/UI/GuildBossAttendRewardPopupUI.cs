/*
 * Fills three labels from the hash passed on opening: the total damage, a progress range, and one
 * line per reward. The close button closes the window by its own key.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// After a guild boss fight: the damage dealt, the boss's health before and the share this fight
    /// took ("progress", "curProgress"), and the attendance rewards already granted ("RewardList").
    /// </summary>
    public class GuildBossAttendRewardPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        UILabel label_damage;
        UILabel label_progress;
        UILabel label_rewards;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_damage = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_damage");
            label_progress = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_progress");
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
            label_damage.text = "总伤害: " + hash["totalDamage"];
            // These entries must hold boxed floats; unboxing any other type throws
            // InvalidCastException.
            float progress = (float)hash["progress"];
            float curProgress = (float)hash["curProgress"];
            // For example, progress 0.8 and curProgress 0.125 read "80% -12.5%", because the "0.#"
            // format drops a zero decimal.
            label_progress.text = (progress * 100).ToString("0.#") + "% -" + (curProgress * 100).ToString("0.#") + "%";
            StringBuilder builder = new StringBuilder();
            foreach (CommonRewardData reward in (List<CommonRewardData>)hash["RewardList"])
            {
                // CommonRewardData.ToString names no guild gold.
                builder.AppendLine(reward.RewardType == CommonRewardType.GuildGold ? "公会币*" + reward.Value : reward.ToString());
            }
            // TrimEnd removes the line break that AppendLine leaves after the last reward.
            label_rewards.text = builder.ToString().TrimEnd();
        }
    }
}
