using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// One member of the player's guild ranked by guild boss damage (also the player's own row):
    /// rank or medal, head, name, level and damage.
    /// </summary>
    public class GuildBossDamagePRankItem : GuildBossRankRowUI
    {
        UISprite headIcon;

        protected override void Awake()
        {
            base.Awake();
            headIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headIcon");
        }

        /// <summary>
        /// damageRank is set by the popup after it sorts the members by damage.
        /// </summary>
        public void RefreshUI(GuildMemberInfo member)
        {
            headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(member.HeroType);
            label_name.text = member.UserHeroName;
            label_level.text = "Lv" + member.CurLevel;
            label_damage.text = "伤害： " + MMUIHelper.GetSNDisplay(member.GuildBossDamage);
            // Ranks 1 to 3 show a medal.
            ShowRank(member.damageRank, member.damageRank <= 3);
        }
    }
}
