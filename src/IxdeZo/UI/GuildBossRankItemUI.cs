using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// One guild of the guild boss damage ranking (also the "my guild" row): rank or medal, badge,
    /// name, level and total damage.
    /// </summary>
    public class GuildBossRankItemUI : GuildBossRankRowUI
    {
        UISprite guildIcon;

        protected override void Awake()
        {
            base.Awake();
            guildIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "guildIcon");
        }

        public void RefreshItem(GuildBossGuildRankShowData guild)
        {
            guildIcon.spriteName = "5.8_tb_" + guild.GuildIconID;
            label_name.text = guild.GuildName;
            label_level.text = "Lv" + guild.GuildLevel;
            // Large totals are shortened, e.g. 25,000,000 reads 25.00M.
            label_damage.text = "总伤害： " + MMUIHelper.GetSNDisplay((float)guild.TotalDMG);
            // Ranks 1 to 3 show a medal.
            ShowRank(guild.GuildRank, guild.GuildRank <= 3 && guild.GuildRank > 0);
        }
    }
}
