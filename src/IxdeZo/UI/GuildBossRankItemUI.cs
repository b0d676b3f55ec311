using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One guild of the guild boss damage ranking (also the "my guild" row): rank or medal, badge,
    /// name, level and total damage.
    /// </summary>
    public class GuildBossRankItemUI : MonoBehaviour
    {
        GameObject sprite_honour;
        UILabel label_rank;
        UISprite guildIcon;
        UILabel label_name;
        UILabel label_level;
        UILabel label_damage;

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
            sprite_honour = MMUIHelper.FindDeepChild(gameObject, "sprite_honour").gameObject;
            label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
            guildIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "guildIcon");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_damage = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_damage");
        }

        public void RefreshItem(GuildBossGuildRankShowData guild)
        {
            guildIcon.spriteName = "5.8_tb_" + guild.GuildIconID;
            label_name.text = guild.GuildName;
            label_level.text = "Lv" + guild.GuildLevel;
            // Large totals are shortened, e.g. 25,000,000 reads 25.00M.
            label_damage.text = "总伤害： " + MMUIHelper.GetSNDisplay((float)guild.TotalDMG);
            label_rank.text = guild.GuildRank.ToString();
            // Ranks 1 to 3 show a medal sprite named by rank instead of the number.
            if (guild.GuildRank <= 3 && guild.GuildRank > 0)
            {
                label_rank.gameObject.SetActive(false);
                sprite_honour.SetActive(true);
                sprite_honour.GetComponent<UISprite>().spriteName = "5.5_2_" + guild.GuildRank;
            }
            else
            {
                label_rank.gameObject.SetActive(true);
                sprite_honour.SetActive(false);
            }
        }
    }
}
