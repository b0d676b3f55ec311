using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// A row of the guild boss damage rankings: rank or medal, name, level and damage; the rows
    /// for guilds and for members add their own icon.
    /// </summary>
    public abstract class GuildBossRankRowUI : MonoBehaviour
    {
        GameObject sprite_honour;
        UILabel label_rank;
        protected UILabel label_name;
        protected UILabel label_level;
        protected UILabel label_damage;

        protected virtual void Awake()
        {
            sprite_honour = MMUIHelper.FindDeepChild(gameObject, "sprite_honour").gameObject;
            label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_damage = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_damage");
        }

        /// <summary>
        /// A medal rank shows a medal sprite named by rank instead of the number.
        /// </summary>
        protected void ShowRank(int rank, bool medal)
        {
            label_rank.text = rank.ToString();
            label_rank.gameObject.SetActive(!medal);
            sprite_honour.SetActive(medal);
            if (medal)
            {
                sprite_honour.GetComponent<UISprite>().spriteName = "5.5_2_" + rank;
            }
        }
    }
}
